/*
 * Checks the display slots (disport controls) that Form1 builds from the screens and NVIDIA GPUs
 * given to Sandbox, and the lock and unlock actions that write or delete a per-display .edid
 * override file under box.State. A Sandbox string such as "NVIDIA RTX A4000=0;NVIDIA RTX A2000=1"
 * names GPUs with the screen indices attached to each, and the default sandbox has two 1920*1080
 * screens. Click presses a button and returns the messages it raised, and Override builds a slot's
 * override path. Other tests cover refusals, the GPU combo box, polling for overrides written from
 * outside, and the Detect popup.
 */
using NvAPIWrapper.Display;
using Sunny.UI;
using Xunit;

namespace EdidTool.Tests
{
    public class SlotTests
    {
        /// <summary>
        /// A Dialogs without handlers only collects messages; Settle runs before Messages is
        /// returned, so messages raised after the click are included.
        /// </summary>
        private static List<string> Click(Form1 form, Button button)
        {
            using (var dialogs = new Dialogs(form))
            {
                button.PerformClick();
                dialogs.Settle();
                return dialogs.Messages;
            }
        }

        /// <summary>
        /// The file is named after the DisplayId at the slot's DisportIndex in the form's displays
        /// array; for example, a DisplayId of 42 gives &lt;State&gt;/42.edid.
        /// </summary>
        private static string Override(Sandbox box, Form1 form, disport slot)
        {
            return Path.Combine(box.State, Gui.Get<DisplayDevice[]>(form, "displays")[slot.DisportIndex].DisplayId + ".edid");
        }

        [Fact]
        public void Both_screens_fill_the_first_two_slots_unlocked_and_the_rest_read_not_connected()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                // Slots follow screen order, so slot i must show Screen.AllScreens[i]; every later
                // slot reads 未连接 with Disconnect status.
                List<disport> slots = Gui.Slots(Gui.Start());
                for (int i = 0; i < 2; i++)
                {
                    Assert.Equal("1920*1080", slots[i].Resolution);
                    Assert.Equal(LockStatus.Unlock, slots[i].LockStatus);
                    Assert.Equal(Screen.AllScreens[i].DeviceName, slots[i].Screen.DeviceName);
                }
                Assert.All(slots.Skip(2), s => Assert.Equal("未连接", s.Resolution));
                Assert.All(slots.Skip(2), s => Assert.Equal(LockStatus.Disconnect, s.LockStatus));
            });
        }

        [Fact]
        public void A_screen_on_no_nvidia_gpu_fills_a_type_1_slot_that_lock_refuses()
        {
            Gui.Run(() =>
            {
                // Only screen 0 is on the NVIDIA GPU, so screen 1 becomes a type 1 slot that still
                // shows its resolution but refuses lock; the refusal must not create the state
                // directory.
                var box = new Sandbox("NVIDIA RTX A4000=0");
                Form1 form = Gui.Start();
                List<disport> slots = Gui.Slots(form);
                Assert.Equal(0, slots[0].ScreenType);
                Assert.Equal(1, slots[1].ScreenType);
                Assert.Equal("1920*1080", slots[1].Resolution);
                Assert.Equal(new[] { "支持英伟达专业显卡" }, Click(form, slots[1].lockButton));
                Assert.False(Directory.Exists(box.State));
            });
        }

        [Fact]
        public void Choosing_the_second_gpu_rebuilds_the_slots_for_its_screens()
        {
            Gui.Run(() =>
            {
                new Sandbox("NVIDIA RTX A4000=0;NVIDIA RTX A2000=1");
                Form1 form = Gui.Start();
                UIComboBox combo = Gui.Get<UIComboBox>(form, "comboBox");
                List<disport> slots = Gui.Slots(form);
                Assert.Equal(new[] { "NVIDIA RTX A4000", "NVIDIA RTX A2000" }, combo.Items.Cast<string>());
                Assert.Equal(Screen.AllScreens[0].DeviceName, slots[0].Screen.DeviceName);
                Assert.Equal("未连接", slots[1].Resolution);
                disport first = slots[0];

                // Selecting the second GPU rebuilds the slots: the old control is disposed, and
                // the same slots list now holds new entries, with slot 0 showing screen 1, the
                // only screen of that GPU.
                combo.SelectedIndex = 1;
                Assert.True(first.IsDisposed);
                Assert.Equal(Screen.AllScreens[1].DeviceName, slots[0].Screen.DeviceName);
                Assert.Equal(LockStatus.Unlock, slots[0].LockStatus);
                Assert.Equal("未连接", slots[1].Resolution);
            });
        }

        [Fact]
        public void Lock_writes_the_edid_back_as_override_unlock_removes_it_and_a_not_connected_slot_is_refused()
        {
            Gui.Run(() =>
            {
                var box = new Sandbox();
                Form1 form = Gui.Start();
                disport slot = Gui.Slots(form)[0];
                // The path and id are taken before locking; both depend only on slot 0's
                // DisportIndex.
                string file = Override(box, form, slot);
                uint id = Gui.Get<DisplayDevice[]>(form, "displays")[slot.DisportIndex].DisplayId;

                Assert.Equal(new[] { "锁定成功" }, Click(form, slot.lockButton));
                // The first eight bytes are the standard EDID header, showing that a real EDID
                // block was written as the override.
                Assert.Equal(new byte[] { 0, 255, 255, 255, 255, 255, 255, 0 }, File.ReadAllBytes(file).Take(8));
                // getLockStatus is keyed by display id and reports 1 while locked and 0 after
                // unlocking.
                Assert.Equal(1, Form1.getLockStatus(id));
                Assert.Equal(LockStatus.Lock, slot.LockStatus);
                Assert.Equal("解锁", slot.lockButton.Text);

                Assert.Equal(new[] { "解锁成功" }, Click(form, slot.lockButton));
                Assert.False(File.Exists(file));
                Assert.Equal(0, Form1.getLockStatus(id));
                Assert.Equal(LockStatus.Unlock, slot.LockStatus);
                Assert.Equal("锁定", slot.lockButton.Text);

                // Slot 2 has no screen, so its lock is refused with the 未连接 message.
                Assert.Equal(new[] { "未连接" }, Click(form, Gui.Slots(form)[2].lockButton));
            });
        }

        [Fact]
        public void A_geforce_gtx_gpu_is_refused_for_lock_and_all_lock_and_nothing_is_written()
        {
            Gui.Run(() =>
            {
                // Both screens sit on a GeForce GTX card, which is refused like a non-NVIDIA
                // screen, for a single slot and for All Lock alike.
                var box = new Sandbox("NVIDIA GeForce GTX 1080=0,1");
                Form1 form = Gui.Start();
                Assert.Equal(new[] { "支持英伟达专业显卡" }, Click(form, Gui.Slots(form)[0].lockButton));
                Assert.Equal(new[] { "支持英伟达专业显卡" }, Click(form, Gui.Get<UIButton>(form, "alllock_btn")));
                Assert.False(Directory.Exists(box.State));
            });
        }

        [Fact]
        public void All_lock_and_all_unlock_cover_both_monitors_and_want_an_nvidia_monitor()
        {
            Gui.Run(() =>
            {
                var box = new Sandbox();
                Form1 form = Gui.Start();
                List<disport> slots = Gui.Slots(form);
                Assert.Equal(new[] { "全部锁定成功" }, Click(form, Gui.Get<UIButton>(form, "alllock_btn")));
                // All Lock writes one override for each connected slot, and All Unlock removes
                // them, leaving the state directory empty.
                Assert.All(slots.Take(2), s => Assert.True(File.Exists(Override(box, form, s))));
                Assert.All(slots.Take(2), s => Assert.Equal(LockStatus.Lock, s.LockStatus));
                Assert.Equal(new[] { "全部解锁成功" }, Click(form, Gui.Get<UIButton>(form, "allunlock_btn")));
                Assert.Empty(Directory.GetFiles(box.State));
                Assert.All(slots.Take(2), s => Assert.Equal("锁定", s.lockButton.Text));
            });
            Gui.Run(() =>
            {
                // With no NVIDIA GPU the combo box stays empty, and both bulk buttons give the
                // same combined refusal.
                new Sandbox(";"); // no NVIDIA GPU at all
                Form1 form = Gui.Start();
                Assert.Empty(Gui.Get<UIComboBox>(form, "comboBox").Items);
                string none = "支持英伟达专业显卡,没有找到英伟达显卡显示器";
                Assert.Equal(new[] { none }, Click(form, Gui.Get<UIButton>(form, "alllock_btn")));
                Assert.Equal(new[] { none }, Click(form, Gui.Get<UIButton>(form, "allunlock_btn")));
            });
        }

        [Fact]
        public void An_override_written_from_outside_turns_the_slot_to_lock_within_a_second()
        {
            Gui.Run(() =>
            {
                var box = new Sandbox();
                Form1 form = Gui.Start();
                disport slot = Gui.Slots(form)[1];
                Gui.Pump(600); // the poll is running
                Directory.CreateDirectory(box.State);
                // A zeroed 128-byte file is enough, because the slot turns to Lock from the file's
                // presence within the one-second wait.
                File.WriteAllBytes(Override(box, form, slot), new byte[128]);
                Gui.Until(() => slot.LockStatus == LockStatus.Lock && slot.lockButton.Text == "解锁", 1000);
            });
        }

        [Fact]
        public void Detect_shows_the_slot_number_and_resolution_centred_on_its_screen_and_closes_by_itself()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                Form1 form = Gui.Start();
                Gui.Slots(form)[1].checkButton.PerformClick();
                MonitorInfo popup = null;
                // The popup is found among open forms because Detect keeps no reference the test
                // can read; only a visible one counts.
                Gui.Until(() => (popup = Application.OpenForms.OfType<MonitorInfo>().FirstOrDefault(f => f.Visible)) != null);
                Rectangle screen = Screen.AllScreens[1].Bounds;
                // The popup's centre must equal screen 1's centre; for example, a 1920x1080 screen
                // starting at x 1920 gives (2880, 540).
                Assert.Equal(new Point(screen.Left + screen.Width / 2, screen.Top + screen.Height / 2),
                    new Point(popup.Left + popup.Width / 2, popup.Top + popup.Height / 2));
                // The first control shows the 1-based slot number, so slot index 1 shows 2,
                // followed by the resolution line.
                Assert.Equal(new[] { "2", "分辨率：1920*1080" }, popup.Controls.Cast<Control>().Select(c => c.Text));
                // The popup closes itself within six seconds, with no click needed.
                Gui.Until(() => popup.IsDisposed, 6000);
            });
        }
    }
}
