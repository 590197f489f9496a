/*
 * Installs the server as a Windows service. The constructor replaces the designer defaults with
 * LocalSystem and manual start. OnBeforeInstall then reads installer context parameters to choose
 * the account, passes user credentials when the account is User, and switches the service to
 * automatic start. GetContextParameter returns a named parameter's text, or an empty string when
 * it is absent.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.ServiceProcess;

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Server
{
    [System.ComponentModel.RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public enum ContextParameter
        {
            accountType,
            userName,
            password
        }

        public ProjectInstaller( )
        {
            InitializeComponent( );
            // This must follow InitializeComponent, which sets LocalService. LocalSystem is also
            // what remains when accountType fails to parse.
            serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
            serviceInstaller.StartType = ServiceStartMode.Manual;

        }

        protected override void OnBeforeInstall( IDictionary savedState )
        {
            base.OnBeforeInstall( savedState );

            string accountType = this.GetContextParameter( ContextParameter.accountType );
           
            // ok, it is not a type safe usage but, who cares? this is not a business object anyway
            try
            {
                // Enum.Parse is case-sensitive here, so "LocalService" parses but "localservice"
                // or a missing parameter throws and leaves the account unchanged.
                serviceProcessInstaller.Account = (ServiceAccount)Enum.Parse( typeof( ServiceAccount ), accountType );
            }
            catch
            {
                Context.LogMessage( "The accountType specified: " + accountType + " is invalid. LocalSystem account will be used." );
            }

            // Credentials are read only for the User account; for other accounts Username and
            // Password stay null.
            if ( serviceProcessInstaller.Account == ServiceAccount.User )
            {
                string userName = this.GetContextParameter( ContextParameter.userName );
                string password = this.GetContextParameter( ContextParameter.password );

                serviceProcessInstaller.Username = userName;
                serviceProcessInstaller.Password = password;
            }

            // This replaces the Manual start mode set in the constructor.
            serviceInstaller.StartType = ServiceStartMode.Automatic;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetContextParameter( ContextParameter key )
        {
            string val = "";
            if ( this.Context.Parameters.ContainsKey( key.ToString( ) ) )
            {
                val = this.Context.Parameters[key.ToString( )].ToString( );
            }
            return val;
        }
    }
}
