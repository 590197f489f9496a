/*
 * Holds availability search settings for several properties at once, with one StateToken per
 * property id in Tokens. The single-token Token and RateTypeId inherited from the base throw on
 * every get and set, so callers look up a property's token with GetToken.
 */
using System;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Wrapper class for the parameters used to look for available rooms.
    /// </summary>
    [Serializable]
    public class MultiPropertyAvailabilitySearchParams : AvailabilitySearchParams
    {
        /// <summary>
        /// Created empty at construction so the constructor can append one token per property id.
        /// </summary>
        private List<StateToken> _tokens = new List<StateToken>();

        /// <summary>
        /// Gets or sets the tokens.
        /// </summary>
        /// <value>The tokens.</value>
        public List<StateToken> Tokens { get { return _tokens; } set { _tokens = value; } }

        /// <summary>
        /// Not supported; use the Tokens property.
        /// </summary>
        public override StateToken Token { get { throw new NotImplementedException("MutliPropertyAvailabilitySearch uses the Tokens property."); } set { throw new NotImplementedException("MutliPropertyAvailabilitySearch uses the Tokens property."); } }
        /// <summary>
        /// Reading or writing this property always throws, like Token above.
        /// </summary>
        public override double RateTypeId { get { throw new NotImplementedException("MutliPropertyAvailabilitySearch does not use this property."); } set { throw new NotImplementedException("MutliPropertyAvailabilitySearch does not use this property."); } }

        /// <summary>
        /// Returns the first token whose PortalAccountId matches. If none matches, it builds a new
        /// token that is not added to Tokens, so repeated calls return separate objects.
        /// </summary>
        public StateToken GetToken(int paid)
        {
            foreach (StateToken token in _tokens) if (token.PortalAccountId == paid) return token;

            return new StateToken(paid, false);
        }

        /// <summary>
        /// Each id in propertyIds adds a token; duplicate ids give duplicate tokens, and GetToken
        /// returns the first of them.
        /// </summary>
        public MultiPropertyAvailabilitySearchParams(List<int> propertyIds, 
            double markupRate, DateTime checkInDate, DateTime checkOutDate,
            int numberOfRooms, int numberOfAdults)
        {
            foreach (int paid in propertyIds)
            {
                _tokens.Add(new StateToken(paid, false));
            }

            this.MarkupRate = markupRate;
            this.CheckInDate = checkInDate;
            this.CheckOutDate = checkOutDate;
            this.NumberOfRooms = numberOfRooms;
            this.NumberOfAdults = numberOfAdults;
            // Overrides the base default of true, so room and adult counts take part in the
            // search.
            this.IgnoreNumberOfRooms = false;
            this.IgnoreNumberOfAdults = false;
        }
    }
}
