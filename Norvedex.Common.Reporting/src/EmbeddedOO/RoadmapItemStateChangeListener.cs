using System;
using uno;
using unoidl.com.sun.star.awt;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.lang;

namespace Norvedex.Common.Reporting.EmbeddedOO
{
    /// <summary>
    /// Keeps the dialog model's Step property in line with the roadmap item the user selects.
    /// </summary>
    public class RoadmapItemStateChangeListener : XItemListener
    {
        protected XMultiServiceFactory m_xMSFDialogModel;
        public RoadmapItemStateChangeListener(XMultiServiceFactory xMSFDialogModel)
        {
            this.m_xMSFDialogModel = xMSFDialogModel;
        }

        /// <summary>
        /// this method synchronizes the roadmap item selection according to a change in the property in this case
        /// Step Property
        /// </summary>
        /// <param name="itemEvent"></param>
        public void itemStateChanged(ItemEvent itemEvent)
        {
            try
            {
                int iNewId = itemEvent.ItemId;
                //create a property set for the current dialog model
                XPropertySet xPSet = (XPropertySet)this.m_xMSFDialogModel;
                //retrieving the actual Property Step
                int iId = Convert.ToInt32(xPSet.getPropertyValue("Step").Value);
                //setting the new value to the actual step
                if (iNewId != iId)
                {
                    // Written only when the step actually changes, which avoids a redundant
                    // property write and the change notification it would raise.
                    xPSet.setPropertyValue("Step", new Any(iNewId));
                }
            }
            catch (unoidl.com.sun.star.uno.Exception e)
            {
                throw new Exception(e.ToString(), e);
            }
        }

        public void disposing(EventObject Source)
        {
        }
    }
}
