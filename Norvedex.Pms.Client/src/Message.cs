/*
 * Defines messages that act on the client when executed. A ShutdownMessage subclass supplies a log
 * text and a user text. Executing it logs the warning, unregisters from the server, shows the user
 * text in a modal dialog and then ends the process. ModalDialogMessage only shows its text.
 */
using System;
using Norvedex.Pms.Business;
namespace Norvedex.Pms.Client
{
    [Serializable]
    public abstract class ShutdownMessage : IClientMessage
    {
        private string _logWarning;
        private string _clientMessage;

        public ShutdownMessage( string logWarning, string clientMessage )
        {
            this._logWarning = logWarning;
            this._clientMessage = clientMessage;
        }

        public void Execute()
        {
            Common.Log.Warn( this._logWarning );
            // If unregistering throws, the dialog is skipped. Either failure is only logged, so
            // the exit below still runs.
            try
            {
                ClientController.UnregisterWithServer();
                ClientController.ShowModalMessage( this._clientMessage );
            }
            catch ( Exception ex )
            {
                Common.Log.Error( "An error occurred warning the user. No choice left but to exit. ", ex );
            }
            // This line is reached on both the success and the failure path and ends the process
            // with exit code -1.
            System.Environment.Exit( -1 );
        }
    }

    [Serializable]
    public class EmergencyShutdownMessage : ShutdownMessage
    {
        public EmergencyShutdownMessage() : base( "Emergency shut down requested by the server.", "The server is no longer available and MelleRix GT must close. Please contact your network administrator for assistance." ) { }
    }

    [Serializable]
    public class DeauthorizedShutdownMessage : ShutdownMessage
    {
        public DeauthorizedShutdownMessage() : base( "Server was deauthorized", "The server has been unable to authorize its execution and MelleRix GT must close. Please contact your network administrator for assistance." ) { }
    }


    [Serializable]
    public class ModalDialogMessage : IClientMessage
    {
        private string _message;

        public ModalDialogMessage(string message)
        {
            this._message = message;
        }

        public void Execute()
        {
            ClientController.ShowModalMessage(this._message);
        }

    }


}
