/*
 * Points the data layer at the database found at path and runs a test query against companies,
 * returning "OK" on success or the exception's message and stack trace as text instead of
 * throwing.
 */
using System;

using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Updates;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business.Updates
{
    internal class JobFileUpdateHelper
    {
        public static string RunUpdate(string path)
        {
            string result = "OK";
            try
            {
                DbHelper.SetMellerixDbInstance(path);
                Db.SelectInteger("select paid from companies");
                return result;
            }
            catch (Exception ex)
            {
                return ex.Message + ": " + ex.StackTrace;
            }
        }
    }
}
