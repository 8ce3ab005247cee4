namespace SoftwareUpdateTool
{
    using System;
    using System.Windows.Forms;

    internal static class Program
    {
        /// <summary>
        /// Runs Form1, the general tool; with the switch /alririo, the ALRIRIO end-user update
        /// (AlririoForm) instead.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            bool alririo = args.Length > 0 && string.Equals(args[0], "/alririo", StringComparison.OrdinalIgnoreCase);
            Application.Run(alririo ? (Form)new AlririoForm() : new Form1());
        }
    }
}
