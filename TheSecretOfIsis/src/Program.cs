/*
 * Starts the app on an STA thread and disposes it after Run returns.
 */
using System;
using WaveEngine.Framework;
using WaveEngine.Adapter;

namespace TheSecretOfIsis
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            using (App application = new App())
            {
                application.Run();
            }
        }
    }
}
