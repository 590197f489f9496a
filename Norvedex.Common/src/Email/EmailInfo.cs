/*
 * Defines data-only delivery settings: a pickup directory path, or a host, port, login and
 * password with a secure flag. The IIS pickup and default options carry no fields.
 */
using System.Net.Mail;

namespace Norvedex.Common.Email
{
    class EmailInfo
    {
        public EmailInfo()
        {
        }
    }
   
    /// <summary>
    /// The protected constructor lets only subclasses be instantiated.
    /// </summary>
    public abstract class DeliveryInfo
    {
        protected DeliveryInfo()
        { }
    }
 
    public class IISPickupDirectoryInfo : DeliveryInfo
    {
        public IISPickupDirectoryInfo()
        { }
    }

    public class DefaultDelivery : DeliveryInfo
    {
        public DefaultDelivery()
        { }
    }

    public class PickupDirectoryInfo : DeliveryInfo
    {
        public string PickupDirectory;
        public PickupDirectoryInfo(string PickupDirectory)
        {
            this.PickupDirectory = PickupDirectory;
        }
    }

    public class LoginInfo : DeliveryInfo
    {
        public bool IsSecure;
        public string Host;
        public string Login;
        public string Password;
        public int Port;

        /// <summary>
        /// The parameter order differs from the field order: Port comes between Host and Login.
        /// </summary>
        public LoginInfo(bool IsSecure, string Host, int Port, string Login, string Password)
        {
            this.IsSecure = IsSecure;
            this.Host = Host;
            this.Login = Login;
            this.Password = Password;
            this.Port = Port;
        }
    }
}
