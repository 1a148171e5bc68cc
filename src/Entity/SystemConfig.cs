/*
 * Lazily creates one shared configuration that derives storage paths from a root directory. By
 * default the root is a "Data" folder under the current working directory, with fixed subfolder
 * names for item content, serialized files and portfolios. Every Instance call also creates any of
 * those four directories that are missing, so callers can write to the returned paths right away.
 */
using System;
using System.Collections;
using System.IO;

namespace PELVORIO.Entity
{
	/// <summary>
	/// Summary description for SystemConfig.
	/// </summary>
    public class SystemConfig
    {
        /// <summary>
        /// Holds the single instance; the constructor is private, so Instance is the only way to
        /// obtain one.
        /// </summary>
        static SystemConfig instance = null;
        //All items are stored in this folder
        private string ItemContentDirectoryName;
        //Serializable files are  stored in this folder
        private string SerializableDircetoryName;
        //Highest level of directory name
        private string SaveDirectoryPath;
        //Portfolio files are saved in this folder
        private string PortfolioDirectoryName;

        private SystemConfig()
        {
            this.SaveDirectoryPath = Path.Combine(Directory.GetCurrentDirectory(), "Data");
            this.ItemContentDirectoryName = "Images";
            this.SerializableDircetoryName = "Serializable";
            this.PortfolioDirectoryName = "Portfolios";
        }
        /**** VERY IMPORTANT
         * 
         * This is the essential method for using the SystemConfig object
         *  PLEASE call the static Instance() method and start using the object
         * */
        public static SystemConfig Instance()
        {
            if (instance == null)
            {
                instance = new SystemConfig();
            }
            // These checks run on every call, so directories deleted after first use, or paths
            // changed through the setters, are recreated on the next Instance call.
            if (!Directory.Exists(instance.GetSaveDirectoryPath()))
            {
                Directory.CreateDirectory(instance.GetSaveDirectoryPath());
            }
            if (!Directory.Exists(instance.GetSaveItemContentPath()))
            {
                Directory.CreateDirectory(instance.GetSaveItemContentPath());
            }
            if (!Directory.Exists(instance.GetSaveSerializablePath()))
            {
                Directory.CreateDirectory(instance.GetSaveSerializablePath());
            }
            if (!Directory.Exists(instance.GetSavePortfolioPath()))
            {
                Directory.CreateDirectory(instance.GetSavePortfolioPath());
            }
            return instance;
        }
		//Returns true if the file structure is present in the highest level
		public bool IsStorageStructure(string topdir)
		{
			// topdir must exist, or GetDirectories throws DirectoryNotFoundException.
			DirectoryInfo root = new DirectoryInfo(topdir);
			DirectoryInfo [] subdirs = root.GetDirectories();
			ArrayList subdirnames = new ArrayList();
			foreach(DirectoryInfo dir in subdirs)
			{
				// Full paths are compared after lowercasing, so the save root must be a direct
				// child of topdir; with the default root, topdir must be the working directory.
				subdirnames.Add(dir.FullName.ToLower());
			}

			if(subdirnames.Contains(SaveDirectoryPath.ToLower()))
			{
				DirectoryInfo saverootdir = new DirectoryInfo(SaveDirectoryPath);
				DirectoryInfo [] subsaverootdirs = saverootdir.GetDirectories();
				ArrayList subsaverootdirnames = new ArrayList();
				foreach(DirectoryInfo dir in subsaverootdirs)
				{
					subsaverootdirnames.Add(dir.Name.ToLower());
				}
				// Only the serializable and item-content subfolders are required; the portfolio
				// folder is not checked.
				if(subsaverootdirnames.Contains(SerializableDircetoryName.ToLower()) && subsaverootdirnames.Contains(ItemContentDirectoryName.ToLower()))
					return true;
				else
					return false;
			}
			else
				return false;
		}

		public bool LoadDefaultStorageTree()
		{
			return true;
		}
		public String GetSaveDirectoryPath()
		{
			return this.SaveDirectoryPath;
		}
		public void SetSaveDirectoryPath(String path)
		{
			// Changing the root moves every derived path, since the Get*Path methods build from it
			// on each call.
			this.SaveDirectoryPath = path;
		}
		public String GetSaveSerializablePath()
		{
			return SaveDirectoryPath + Path.DirectorySeparatorChar + this.SerializableDircetoryName;
		}
		public String GetSavePortfolioPath()
		{
			return SaveDirectoryPath + Path.DirectorySeparatorChar + this.PortfolioDirectoryName;
		}
		public string GetPortfolioDirectoryName()
		{
			return this.PortfolioDirectoryName;
		}
		public void SetPortfolioDirectoryName(string name)
		{
			this.PortfolioDirectoryName = name;
		}
		public String GetSaveItemContentPath()
		{
			return this.SaveDirectoryPath + Path.DirectorySeparatorChar + this.ItemContentDirectoryName;
		}
        internal void SetItemContentDirectoryName(string name)
        {
            this.ItemContentDirectoryName = name;
        }
		public string GetItemContentDirectoryName()
		{
			return this.ItemContentDirectoryName;
		}
        internal void SetSerializableDircetoryName(string name)
        {
            this.SerializableDircetoryName = name;
        }
		public string GetSerializableDircetoryName()
		{
			return this.SerializableDircetoryName;
		}
    }
}
