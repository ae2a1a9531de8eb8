using System.Text;
using System.Windows;
using DevExpress.Xpf.Core.Localization;
using DALSARIO.Controller;
using DALSARIO.LIB;

namespace DALSARIO
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Korean message box captions, the database of Env.ini (section DB) where an IP is set,
        /// then the main window.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            DXMessageBoxLocalizer.Active = new MyDXMessageBoxLocalizer();

            StringBuilder ip = new StringBuilder(255), port = new StringBuilder(255), id = new StringBuilder(255), pwd = new StringBuilder(255), name = new StringBuilder(255);
            Env.GetEnv("DB", "IP", ip);
            Env.GetEnv("DB", "PORT", port);
            Env.GetEnv("DB", "ID", id);
            Env.GetEnv("DB", "PWD", pwd);
            Env.GetEnv("DB", "Name", name);

            // The settings screen saves empty IP boxes as "...".
            if (ip.ToString().Trim('.') != "")
                DBMsSql.setConString(pwd.ToString(), id.ToString(), name.ToString(), ip.ToString(), port.ToString());

            MainWindow = new DXMainWindow();
            MainWindow.Show();
        }
    }
}
