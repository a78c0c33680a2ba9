// Host example (stands in for PowerPoint or Visio starting an add-in):
//   OfficeHost.exe --host powerpoint|visio [--addin <add-in dll>] [--click <control id or field>[=<value>]]... [--dump]
// Opens the host window with the add-in loaded; --click fires ribbon controls as a click would, and --dump
// prints the document's slides or pages and shapes after the clicks and exits (printing and closing each
// dialog that opens on the way).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace OfficeHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string hostName = "powerpoint", addin = null;
            var clicks = new List<string>();
            var dump = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--host": hostName = args[++i]; break;
                    case "--addin": addin = args[++i]; break;
                    case "--click": clicks.Add(args[++i]); break;
                    case "--dump": dump = true; break;
                    default:
                        Console.Error.WriteLine($"Unknown argument {args[i]}. Usage: OfficeHost.exe --host powerpoint|visio [--addin <dll>] [--click <id>[=<value>]]... [--dump]");
                        return 2;
                }
            }

            Application.EnableVisualStyles();
            // A --dump run answers no dialog: each one that opens is printed and closed (cancelled).
            if (dump)
                Application.Idle += (s, e) => CloseDialogs();
            Host host;
            try
            {
                host = Host.Start(CreateApp(hostName), addin);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return 1;
            }
            host.Errors.ForEach(e => Console.Error.WriteLine(e));
            foreach (var click in clicks)
            {
                try
                {
                    host.Click(click);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine($"--click {click}: {ex}");
                }
            }
            if (dump)
            {
                Application.DoEvents();
                Console.WriteLine(host.Dump());
                host.Shutdown();
                host.Window.Dispose();
                return 0;
            }
            Application.Run(host.Window);
            return 0;
        }

        private static void CloseDialogs()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                Console.WriteLine($"dialog '{form.Text}': {string.Join(" | ", Texts(form).Where(t => t.Length > 0))}");
                form.DialogResult = DialogResult.Cancel;
            }
        }

        private static IEnumerable<string> Texts(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c.Text.Trim() }.Concat(Texts(c)));

        private static HostApp CreateApp(string host)
        {
            switch (host.ToLowerInvariant())
            {
                case "powerpoint":
                    return new PowerPointApp();
                case "visio":
                    return new VisioApp();
            }
            throw new ArgumentException($"Unknown host '{host}': use powerpoint or visio.");
        }
    }
}
