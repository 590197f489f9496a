/*
 * Plain holder for one card's type, number, holder name, expiration, swipe string and IsHapi flag.
 * Its only logic is DisplayCardNumber, which derives its value from CardNumber and IsHapi.
 */
namespace Norvedex.Pms.Business
{
	/// <summary>
	/// This class represents credit card information
	/// </summary>
	public class CreditCardInfo
	{
		public CreditCardInfo()
		{
			
		}

		public CreditCardAccount.CreditCardType CardType
		{
            get {return this._cardType;}
            set {this._cardType = value;}
		}		
		

		public string DisplayCardNumber
		{
			get
			{
				// With IsHapi set, the stored number comes back unchanged. Otherwise CardNumber
				// goes through CreditCardAccount.GenerateDisplayAccountNumber, so this getter
				// reflects whatever CardNumber holds when it is read.
				return (IsHapi) ? CardNumber : CreditCardAccount.GenerateDisplayAccountNumber(CardNumber);
			}
		}

        public string NameOnCard 
        { 
            get {return this._nameOnCard;}
            set {this._nameOnCard = value;}
        }

		/// <summary>
		/// Stored as given, with no parsing or format check.
		/// </summary>
		public string Expiration 
        {
            get { return this._expiration; }
            set { this._expiration = value; }
        }
		
		public string SwipeString 
        {
            get { return this._swipeString; }
            set { this._swipeString = value; }
        }

		public bool IsHapi 
        {
            get { return this._isHapi; }
            set { this._isHapi = value; }
        }

		public string CardNumber 
        {
            get { return this._cardNumber; }
            set { this._cardNumber = value; }
        }

		#region private properties and methods

        private CreditCardAccount.CreditCardType _cardType;   
        private string _cardNumber;
        private string _nameOnCard;
        private string _expiration;
        private string _swipeString;
        private bool _isHapi;

        #endregion
	}
}
