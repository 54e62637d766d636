/*
 * Checks a lock card's button text, colour and raised index, and the indicator's painted colour as
 * the pointer enters and leaves, each on the shared UI thread through Gui.Run, with protected
 * Control handlers called through Gui.Raise.
 */
using EdidSettings;
using Sunny.UI;
using Xunit;

namespace EdidTool.Tests
{
    public class ControlLibraryTests
    {
        [Fact]
        public void Lock_card_reads_locked_in_red_and_raises_its_index_only_while_enabled()
        {
            Gui.Run(() =>
            {
                var form = new Form();
                var card = new UserControl1(3);
                form.Controls.Add(card);
                // Shown because PerformClick raises Click only for a button that is visible and
                // enabled, which needs a visible parent form.
                form.Show();
                UISymbolButton button = Gui.Find<UISymbolButton>(card, "uiSymbol_lock");

                card.set_locked(true, "A");
                Assert.Equal("A已锁定", button.Text);
                Assert.Equal(Color.Red, button.ForeColor);
                card.set_locked(false, "A");
                Assert.Equal("未锁定", button.Text);
                Assert.Equal(Color.Black, button.ForeColor);

                var raised = new List<int>();
                card.OnClick += (s, e) => raised.Add(e.Value);
                button.PerformClick();
                card.set_enable(false);
                button.PerformClick();
                // The first click raises the index 3 given to the constructor; after
                // set_enable(false) the second click raises nothing, so one entry remains.
                Assert.Equal(new[] { 3 }, raised);
                form.Close();
            });
        }

        [Fact]
        public void Indicator_paints_white_while_entered_and_gray_otherwise()
        {
            Gui.Run(() =>
            {
                var light = new global::Banner.dark_light();
                Func<int> paint = () =>
                {
                    using (var bitmap = new Bitmap(10, 5))
                    {
                        using (Graphics g = Graphics.FromImage(bitmap))
                        {
                            Gui.Raise(light, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 10, 5)));
                        }
                        // Pixel (5, 2) is near the middle of the 10×5 bitmap that OnPaint filled.
                        return bitmap.GetPixel(5, 2).ToArgb();
                    }
                };

                // Set directly for the first paint; the leave and enter handlers then clear and
                // set it again.
                light.IsEnter = true;
                Assert.Equal(Color.White.ToArgb(), paint());
                Gui.Raise(light, "OnMouseLeave");
                Assert.Equal(Color.Gray.ToArgb(), paint());
                Gui.Raise(light, "OnMouseEnter");
                Assert.Equal(Color.White.ToArgb(), paint());
            });
        }
    }
}
