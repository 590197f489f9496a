using System;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Identifies product types that maintain itemized RateLists.
	/// </summary>
	public enum ProductBaseType
	{
		/// <summary>
		/// Room product.
		/// </summary>
		Room,

		/// <summary>
		/// Extra product.
		/// </summary>
		Extra,

		/// <summary>
		/// Package product.
		/// </summary>
		Package,

		/// <summary>
		/// Gift Certificate product.
		/// </summary>
		GiftCertificate,

		/// <summary>
		/// Product Type product.
		/// </summary>
		ProductType,
        
        /// <summary>
        /// PrePaid Account product.
        /// </summary>
        PrePaidAccount,

        /// <summary>
        /// GroupAccount product.
        /// </summary>
        GroupAccount,

        /// <summary>
        /// Coupon for AutoDiscount reductions.
        /// </summary>
        Coupon,

        /// <summary>
        /// AutoDiscount product.
        /// </summary>
        AutoDiscount
	}
}
