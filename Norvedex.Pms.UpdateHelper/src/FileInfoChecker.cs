/*
 * Collects three lists of file names by loading two assemblies from a given folder and calling a
 * static parameterless method on a named type in each. The lists are held in fields and exposed
 * through read-only properties. Callers must run GenerateFileLists first, since the properties are
 * null until it does.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Norvedex.Pms.UpdateHelper
{
    /// <summary>
    /// Deriving from MarshalByRefObject means that, when created in another application domain,
    /// callers get a proxy and the method runs in that domain. The returned lists cross back as
    /// serialized copies.
    /// </summary>
    public class FileInfoChecker : MarshalByRefObject
    {
        private List<string> _ServerFiles;
        private List<string> _JobsFiles;
        private List<string> _ClientFiles;

        public FileInfoChecker()
        {
            
        }

        #region Public Methods

        public void GenerateFileLists(string path)
        {
            // Appends a separator so the file names below join correctly, e.g. "C:\Upd" becomes
            // "C:\Upd\".
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

            // If a named type is missing, GetType returns null and the following GetMethod call
            // throws NullReferenceException.
            Assembly assm = Assembly.LoadFrom(path + "Norvedex.Pms.Business.dll");
            // First load the files from the server        
            Type sfType = assm.GetType("Norvedex.Pms.Business.ServerFiles");
            MethodInfo method = sfType.GetMethod("FilesToUpdate", BindingFlags.Public | BindingFlags.Static);
            // Passing a null target and no arguments requires the method to be static and
            // parameterless. A result that is not a List<string> throws InvalidCastException.
            _ServerFiles = (List<string>)method.Invoke(null, null);

            // Then load the files from the client jobs

            Type cjType = assm.GetType("Norvedex.Pms.Business.ClientJobFiles");
            method = cjType.GetMethod("FilesToUpdate", BindingFlags.Public | BindingFlags.Static);
            _JobsFiles = (List<string>)method.Invoke(null, null);


            assm = Assembly.LoadFrom(path + "Norvedex.Pms.Loader.dll");

            Type flType = assm.GetType("Norvedex.Pms.Loader.ClientFileList");
            method = flType.GetMethod("FilesToUpdate", BindingFlags.Public | BindingFlags.Static);
            _ClientFiles = (List<string>)method.Invoke(null, null);
        }

        #endregion

        #region Public Properties

        public List<string> ServerFiles
        {
            get { return _ServerFiles; }
        }

        public List<string> JobFiles
        {
            get { return _JobsFiles; }
        }

        public List<string> ClientFiles
        {
            get { return _ClientFiles; }
        }

        #endregion
    }
}
