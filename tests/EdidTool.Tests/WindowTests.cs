/*
 * Checks Form1's banner and its custom title strip. The banner test places an executable script
 * where a link click would launch, so a click shows up as a file named opened. The title test
 * presses the close and minimise panels, drags the form with the cursor, and reads the log after a
 * vendor-link click.
 */
using System.Diagnostics;
using EdidTool;
using Xunit;

namespace EdidTool.Tests
{
    public class WindowTests
    {
        [Fact]
        public void Banner_shows_the_bundled_picture_and_link_after_the_first_tick_and_a_click_opens_only_a_shown_link()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                // Mono starts a link as a program by that path, so this script stands in for the browser.
                Directory.CreateDirectory("https:");
                // The script only touches a file named opened, which the test watches for.
                File.WriteAllText("https:/www.torroza.cn", "#!/bin/sh\ntouch opened\n");
                Process.Start("chmod", "+x https:/www.torroza.cn").WaitForExit();
                Form1 form = Gui.Start();
                EdidTool.Banner banner = Gui.Get<EdidTool.Banner>(form, "banner");
                PictureBox picture = Gui.Get<PictureBox>(banner, "pictureBox1");

                // A Tag set by hand before the banner's first tick must not open anything, because
                // only a link the banner has shown counts.
                picture.Tag = "https://www.torroza.cn";
                Gui.Raise(picture, "OnClick");
                Gui.Pump(300);
                Assert.False(File.Exists("opened"));

                // After the first tick the picture is the bundled local_image and the banner has
                // set Tag itself, so the same click now runs the script.
                Gui.Until(() => picture.Image != null);
                Assert.Same(Gui.Get<Image>(banner, "local_image"), picture.Image);
                Assert.Equal("https://www.torroza.cn", picture.Tag);
                Gui.Raise(picture, "OnClick");
                Gui.Until(() => File.Exists("opened"));
                form.Close();
            });
        }

        [Fact]
        public void Title_strip_drags_buttons_swap_pressed_images_the_vendor_link_is_logged_without_a_browser_and_close_closes()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                Form1 form = Gui.Start();
                Panel close = Gui.Get<Panel>(form, "close_btn");
                Panel min = Gui.Get<Panel>(form, "min_btn");
                Panel title = Gui.Get<Panel>(form, "panel_move");
                var mouse = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);

                foreach (Panel button in new[] { close, min })
                {
                    Gui.Raise(button, "OnMouseDown", mouse);
                    // Red 200 marks the pressed image and 240 the normal one, read from a single
                    // pixel through Gui.Pixel.
                    Assert.Equal(200, Gui.Pixel(button.BackgroundImage).R);
                    Gui.Raise(button, "OnMouseUp", mouse);
                    Assert.Equal(240, Gui.Pixel(button.BackgroundImage).R);
                }

                // The form moves by the cursor delta: (500,20) to (530,60) is +30 and +40.
                Point start = form.Location;
                Cursor.Position = new Point(500, 20);
                Gui.Raise(title, "OnMouseDown", mouse);
                Cursor.Position = new Point(530, 60);
                Gui.Raise(title, "OnMouseMove", mouse);
                Gui.Raise(title, "OnMouseUp", mouse);
                Assert.Equal(new Point(start.X + 30, start.Y + 40), form.Location);

                // Disposing before and after the click lets log.txt be read with the click's
                // failure entry in it.
                LogHelper.Instance.dispose();
                Gui.Raise(Gui.Get<Label>(form, "labelLink"), "OnClick");
                LogHelper.Instance.dispose();
                Assert.Contains("打开网站失败", File.ReadAllText("log.txt"));

                // Clicking close_btn must end with the form disposed.
                Gui.Raise(close, "OnClick");
                Gui.Until(() => form.IsDisposed);
            });
        }
    }
}
