/*
 * Shows the main window at startup, opens any file named by the first command-line argument, and
 * switches themes by repointing one merged resource dictionary.
 */
using System;
using System.Windows;

namespace MELDARIA.M864D.MainApplication {
    public partial class App : Application {
        ResourceDictionary dict;

        private void Application_Startup( object sender, StartupEventArgs e ) {
            try {
                MainWindow mainWindow = new MainWindow();
                mainWindow.Show();
                if ( e.Args.Length > 0 ) {
                    // Only the first argument is used, as the file to open.
                    Data.M864DCommand.FileOpenAtStartup.Execute( e.Args[0], this.MainWindow as IInputElement );
                }
            } catch ( Exception err ) {
                WPFHelper.LoggingHelper.ErrorLog( err );
            }
        }

        public void ChangeTheme( string themeName ) {
            // The dictionary is created and merged once, so later theme changes replace it instead
            // of stacking dictionaries.
            if ( this.dict == null ) {
                this.dict = new ResourceDictionary();
                Application.Current.Resources.MergedDictionaries.Add( dict );
            }
            string uriRes = string.Format( "pack://application:,,,/Themes/{0}.xaml", themeName );
            dict.Source = new Uri( uriRes );
        }
    }
}
