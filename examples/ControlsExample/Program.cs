/*
 * Example of the two control libraries: two UserControl1 lock cards, whose lock buttons toggle
 * their own card's lock through the index that OnClick carries, and one dark_light indicator,
 * white while the pointer is over it.
 */
using Banner;
using EdidSettings;

namespace ControlsExample
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();

            Form form = new Form { Text = "Controls example", ClientSize = new Size(620, 240) };
            UserControl1[] cards = { new UserControl1(0), new UserControl1(1) };
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i].Location = new Point(10 + i * 300, 10);
                cards[i].set_name("Port " + (i + 1));
                cards[i].set_size("1920*1080");
                cards[i].OnClick += (sender, e) => cards[e.Value].set_locked(!cards[e.Value].is_locked(), "Port " + (e.Value + 1));
                form.Controls.Add(cards[i]);
            }

            form.Controls.Add(new dark_light { Location = new Point(305, 215) });
            Application.Run(form);
        }
    }
}
