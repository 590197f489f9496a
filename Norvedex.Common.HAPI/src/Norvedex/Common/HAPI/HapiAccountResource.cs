using System.Collections.Generic;

namespace Norvedex.Common.HAPI
{
    [System.Serializable]
   public class HapiAccountResource : HapiResourceObject
    {
     
        public HapiAccountResource(HapiConsumer.Mode mode, string account, string password)
        : base(mode, account, password)
        {
        }

        public HapiAccountResource(string url, string account, string password)
            : base(url, account, password)
        {
        }

        /// <summary>
        /// Deletes a Resource CSS file.
        /// </summary>
        /// <param name="name">The name of the file (without the ".css" extension)</param>
        public bool DeleteCssResourceByName(string name)
        {
            Initialize();
            // The name is checked before any call is made; on failure Error holds the reason and
            // no request is sent.
            if (!TestName("Css name", name)) return false;

            HapiConsumer consumer = new HapiConsumer(Url, Account, null, Password, null);
            // The ".css" extension is appended here, so callers pass the bare name. The result is
            // inverted because SetResponseAndError takes "an error occurred".
            bool result = consumer.DoDelete(null, "resources/css", name + ".css", "Delete CSS");
            return SetResponseAndError(consumer, "Css", name, !result);
        }

        /// <summary>
        /// Save a Resource CSS file.
        /// </summary>
        /// <param name="name">Name of CSS file.</param>
        /// <param name="css">Contents of the CSS file.</param>
        public bool SaveCssResource(string name, string css)
        {
            Initialize();
            if (!TestName("Css name", name)) return false;
            // An empty string is accepted; only null is refused.
            if (css == null)
            {
                Error = "Css can not be null";
                return false;
            }

            // This consumer is created with the Css application type for the upload body, unlike
            // the Get and Delete calls.
            HapiConsumer consumer = new HapiConsumer(Url, Account, null, Password, null, RestServiceConsumer.ApplicationType.Css);
            bool result = consumer.DoPut(null , "resources/css", name + ".css", css, "Put CSS");
            return SetResponseAndError(consumer, "Css", name, !result);

        }

        /// <summary>
        /// Gets the content of a css resource file.
        /// </summary>
        /// <param name="name">The name of the css file.</param>
        /// <returns>A string (or null if error occured, check Error and Response codes).</returns>

        public string GetCssResource(string name)
        {
            Initialize();
            if (!TestName("Css name", name)) return null;

            HapiConsumer consumer = new HapiConsumer(Url, Account, null, Password, null);
            // As with Save and Delete, ".css" is appended to the name here.
            var response = consumer.DoGet(null, "resources/css", name + ".css", "Get CSS");
            if (!SetResponseAndError(consumer, "Css", name, response == null)) return null;

            return response;
        }

        /// <summary>
        /// Gets all the CSS resources.
        /// </summary>
        /// <returns>The css resources.</returns>
        public List<string> GetCssResources()
        {
            Initialize();

            // Fetches the list in pages of 100. The count is -1 until the first page reports the
            // total through its category term.
            HapiConsumer consumer = new HapiConsumer(Url, Account, null, Password, null);
            var count = -1;
            var startPage = 0;
            var loop = true;
            var items = new List<string>();
            while (loop)
            {
                var response = consumer.DoGet(null, "resources/css", "?count=100&startPage=" + startPage, "Get Css Resources");
                if (response == null)
                {
                    SetResponseAndError(consumer, "resources", "", true);
                    // On failure, the items already gathered are returned, not null, so check
                    // Error to tell a partial list from a complete one.
                    return items;
                }

                count = PullItemsFromSimpleXmlList(response, count, items);

                startPage++;
                // Stops once the pages requested cover the total. For example, with a count of
                // 250, it stops after page 2 (300 > 250). With a count of exactly 200 it asks for
                // one more page.
                if (startPage * 100 > count)
                {
                    loop = false;
                }
            }
            return items;
        }
    }
}
