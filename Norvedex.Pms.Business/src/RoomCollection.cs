/*
 * Holds Room products in a ProductCollectionBase list and offers lookups plus three ways to load
 * them. All three loaders fetch the same room criteria through ClientDataPortal. GetEvenDisabled
 * returns that result as is. Get copies only rooms that are not disabled into a new collection.
 * GetNetRateOnly copies rooms having at least one rate whose rate type is available on the net
 * rate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Cryptography;

using System.Xml.Serialization;


using Norvedex.Common;
using Norvedex.Common.Data;


namespace Norvedex.Pms.Business
{
    #region Collection

    [Serializable]
    public class RoomCollection : ProductCollectionBase
    {
        #region Indexer

        public Room this[int index]
        {
            get
            {
                // Items are read from the base list and cast to Room.
                return (Room)base.List[index];
            }
        }

        /// <summary>
        /// Linear scan with exact ID comparison. It returns the first match, or null when no room
        /// has the ID.
        /// </summary>
        public Room GetByID(double ID)
        {
            foreach (Room p in List)
            {
                if (p.ID == ID)
                {
                    return p;
                }
            }
            return null;
        }

        #endregion

        #region Constructors

        private RoomCollection()
        {
        }

        public Room AddNew(StateToken state)
        {
            // Created through the data portal as a Room product, then forced to child status
            // before it joins the list.
            Room product = (Room)ClientDataPortal.Create(new ProductBase.CreateCriteria(state, typeof(Room), ProductBaseType.Room));
            
            product.ForceMarkAsChild();
            
            base.List.Add(product);

            return product;
        }

        public static RoomCollection New()
        {
            return new RoomCollection();
        }

        public static RoomCollection GetEvenDisabled(StateToken token)
        {
            // Returns the fetched collection directly, disabled rooms included.
            return (RoomCollection)ClientDataPortal.Fetch(new ProductCollectionBase.Criteria(token, ProductBaseType.Room, typeof(RoomCollection)));
        }

        public static RoomCollection Get(StateToken token) 
        {
            // Fetches every room, disabled ones included, and keeps only enabled rooms in a new
            // collection; the fetched collection is discarded.
            RoomCollection rc = (RoomCollection)ClientDataPortal.Fetch(
                new ProductCollectionBase.Criteria(token, ProductBaseType.Room, typeof(RoomCollection))
                );

            RoomCollection ret = new RoomCollection();

            foreach (Room r in rc)
            {
                if (r.IsDisabled == false)
                {
                    ret.Add(r);
                }
            }

            return ret;
        }

        public static RoomCollection GetNetRateOnly(StateToken token)
        {
            RoomCollection rc = (RoomCollection)ClientDataPortal.Fetch(
                new ProductCollectionBase.Criteria(token, ProductBaseType.Room, typeof(RoomCollection))
                );

            RoomCollection ret = new RoomCollection();
            // A room is added once when any of its rates is available on the net rate.
            // It also costs up to one RateType lookup per rate.
            foreach (Room r in rc)
            {
                // Rooms are not checked for IsDisabled here, and a room with no rates is never
                // added.
                foreach (BaseRate br in r.Rates)
                {
                    // RateType.Get is called for each rate until one qualifies.
                    if (RateType.Get(br.RateTypeID).IsAvailableOnNetRate)
                    {
                        ret.Add(r);
                        break;
                    }
                }
            }

            return ret;
        }

        #endregion
    }

    #endregion
}
