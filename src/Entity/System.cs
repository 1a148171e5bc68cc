using System;
using System.Collections;
using System.Runtime.Serialization;
using System.IO;	// FileStream
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;	// TreeNode

namespace PELVORIO.Entity
{
	/// <summary>
	/// Holds every tree node in one table keyed by its lower-case path, such as
	/// "system/category/drawing"; there is one instance per application domain.
	/// </summary>
	[Serializable]
	public class System
	{
		static private System objectInstance;
		private SystemConfig SavePath;			//save the root.cs path to file
		private Folder root;
		private string portFolioFilename;
		private string nextImageNumberFileName;
		private int nextImageNumber;
		
		/// <summary>
		/// Protected so that Instance() is the way to get one. root is set before LoadSystem, which
		/// names its save file after root.
		/// </summary>
		protected System()
		{
			SavePath = SystemConfig.Instance();
			portFolioFilename = "PortfolioNames";
			nextImageNumberFileName = "confdata";
			
			root = new Folder("System");
			// When loading fails, a new tree is built: the first folder has no parent and is keyed
			// "system", the next two "system/category" and "system/student".
			if(!LoadSystem())
			{
				TreeNodes = new Hashtable();
				AddFolder("", root);
				AddFolder(root.GetName(), new Folder("Category"));
				AddFolder(root.GetName(), new Folder("Student"));
				portfolioNames = new Hashtable();
			}
			// Runs after LoadSystem, which makes the item content folder that this scans.
			setNextImageNumber();

		}// end of constructor

		// the next image number follows the highest numbered .jpg file
		private void setNextImageNumber()
		{
			nextImageNumber = 0;
			string itemContentPath = SavePath.GetSaveItemContentPath();
			Console.Error.WriteLine(itemContentPath);
			DirectoryInfo directory = new DirectoryInfo(itemContentPath);
			FileInfo[] files = directory.GetFiles();
			int highestNumber = 0;
			foreach(FileInfo file in files) {
				string fileName = file.Name;
				Console.Error.WriteLine("Full Name" + file.FullName);
				Console.Error.WriteLine("Relative Name " + fileName);
				// Any name holding .jpg counts, and only the part before the first dot is read:
				// 12.jpg and 12.old.jpg both give 12.
				if(file.Name.Contains(".jpg")) {
					string[] nameParts = fileName.Split('.');
					Console.Error.WriteLine("Split Name  " + nameParts[0]);
					int number = Convert.ToInt16(nameParts[0]);
					if(number > highestNumber)
						highestNumber = number;
				}
			}
			// One past the highest, so 1 for a folder with no .jpg files and 13 after 12.jpg.
			nextImageNumber = highestNumber + 1;
		}// end of method setNextImageNumber

		internal void incrementNumberImages()
		{
			nextImageNumber++;
		}

		internal int getNumberImages()
		{
			return nextImageNumber;
		}
		
		static public System Instance() 
		{    
		  // The first call loads the saved tree or builds a new one.
		  if ( objectInstance == null ) {
			  objectInstance = new System();
		  }
		
		  return objectInstance;
		}
		
		// Serialization
		public void SaveSystem()
		{
			string path = SavePath.GetSaveSerializablePath() + Path.DirectorySeparatorChar + root.GetName();
			// Create overwrites the files of the previous save.
			FileStream fs = new FileStream(path, FileMode.Create);

			// serialize the Hashtable to the file
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(fs, TreeNodes);
			fs.Close();

			// serialize the Hashtable to the configuration data file
			string path_conf = SavePath.GetSaveSerializablePath() + Path.DirectorySeparatorChar + nextImageNumberFileName;
			FileStream fs_conf = new FileStream(path_conf, FileMode.Create);
			bf.Serialize(fs_conf, TreeNodes);
			fs_conf.Close();
		
			// save the portfolio dictionaries
			string path_portfolio = SavePath.GetSaveSerializablePath() + Path.DirectorySeparatorChar + portFolioFilename;
			FileStream fs_portfolio = new FileStream(path_portfolio, FileMode.Create);
			// Without portfolio names the file is left empty.
			if(portfolioNames != null)
				bf.Serialize(fs_portfolio, portfolioNames);
			fs_portfolio.Close();
			
		}// end of method SaveSystem
		
		public bool isFolder(string path) 
		{
			PELVORIOTreeNode node = GetNode(path);
			return(node is Folder);
		}
		public Category GetCategory(string path)
		{
			// A missing path gives null, which callers use to test whether it exists; a leaf of
			// another type throws InvalidCastException.
			if(isFolder(path))
				throw new Exception("This node is not a Category. ");;
				
		return (Category)GetNode(path);
		}// end of method GetCategory
		
		public Student GetStudent(string path)
		{
			if(isFolder(path))
				throw new Exception("This node is not a Student. ");;
				
		return (Student)GetNode(path);
		}// end of method GetStudent
		
		public Folder GetFolder(string path)
		{
			// A missing path is not a Folder, so it throws here rather than giving null.
			if(!isFolder(path))
				throw new ArgumentException("Not a Folder");
		return (Folder)GetNode(path);
		}// end of method GetFolder
		
		public void AddCategory(string path, Category category)
		{
			Add(path, category);
		}// end of method AddCategory
		
		public void AddStudent(string path, Student student)
		{
			Add(path, student);
		}//end of method AddStudent
		
		public void AddFolder(string path, Folder folder)
		{
			Add(path, folder);
		}// end of method AddFolder
		
		internal void Add(string path, PELVORIOTreeNode node)
		{
			// ignore case
			path = path.ToLower();
			
			// A parent path with no node puts the new node at the top, keyed by its own name only.
			// Hashtable.Add throws ArgumentException on a path already taken.
			if(GetNode(path) == null) {
				TreeNodes.Add(node.GetName().ToLower(),node);
			}/*if parent node doesn't exist*/ else {
				TreeNodes.Add(path + "/" + node.GetName().ToLower(), node);
				GetNode(path).Add(node);
			}// if parent node exists
		}// end of method Add
		
		// Hashtable
		internal PELVORIOTreeNode RemoveLeafToIDictionary(string parentPath, string path, string leafName)
		{
			PELVORIOTreeNode leafNode = null;
			
			// Store in hashtable all the nodes. 
			// ignore case
			parentPath = parentPath.ToLower();
			path = path.ToLower();
			
			if(findNode(path)) {
				
				if(!isFolder(path)) {
					// Folders are never removed here; a missing path or a folder gives null.
					leafNode =(PELVORIOTreeNode) TreeNodes[path];
					
					// take out the leaf node from the IDict
					TreeNodes.Remove(path);
				}// end if
			}//end if
			// Parent node is removed by the method remove in Folder.cs
			
			return leafNode;
		}// end of removeLeafToIDictionary
		
		// Hashtable
		internal void AddLeafToIDictionary(string parentPath, PELVORIOTreeNode leaf) 
		{
			parentPath = parentPath.ToLower();
			TreeNodes.Add(parentPath +"/"+ leaf.GetName().ToLower(), leaf);
		}
		
		// Hashtable
		internal void RenameFolder(string parentPath, Folder folder, string newName) 
		{
			if(null == folder) return;
			// ignore case
			parentPath = parentPath.ToLower();
			// Worked out before the old key goes, so the keys below it can still be matched.
			string oldPath = parentPath + "/" + folder.GetName().ToLower();
			
			// remove the folder name from the Hashtable
			TreeNodes.Remove(parentPath + "/" + folder.GetName().ToLower());
				
			// add the node to the IDictionary using the new name
			TreeNodes.Add(parentPath  + "/" + newName.ToLower(), folder);
			
			// the nodes below the folder move with it to the new path
			foreach(string path in new ArrayList(TreeNodes.Keys)) {
				// Keys are copied first because a Hashtable can't change while its keys are
				// walked; "system/category/year1/math" becomes "system/category/year2/math".
				if(path.StartsWith(oldPath + "/")) {
					object node = TreeNodes[path];
					TreeNodes.Remove(path);
					TreeNodes.Add(parentPath + "/" + newName.ToLower() + path.Substring(oldPath.Length), node);
				}
			}
		}// end of method renameFolder
		
		internal bool findNode(string path)
		{
			return TreeNodes.Contains(path.ToLower());
			
		}// end of method findNode
		

		private PELVORIOTreeNode GetNode(string path)
		{
			// Stored keys are all lower case, so every lookup lowers its path too.
			return (PELVORIOTreeNode)TreeNodes[path.ToLower()];
		}// end of method GetNode
		
		private bool LoadSystem() {
			// deserialize
			try {
                string savePath = SystemConfig.Instance().GetSaveDirectoryPath();

                // The folders are made before any file is opened, so a first run finds them and
                // later saves can write.
                if (!Directory.Exists(savePath))
                {
                    Directory.CreateDirectory(savePath);
                }
                if (!Directory.Exists(SystemConfig.Instance().GetSaveItemContentPath()))
                {
                    Directory.CreateDirectory(SystemConfig.Instance().GetSaveItemContentPath());
                }
                if (!Directory.Exists(SystemConfig.Instance().GetSaveSerializablePath()))
                {
                    Directory.CreateDirectory(SystemConfig.Instance().GetSaveSerializablePath());
                }

				string path = SavePath.GetSaveSerializablePath() + Path.DirectorySeparatorChar + root.GetName();
				// A missing file throws FileNotFoundException and returns false, so the
				// constructor builds a new tree.
				FileStream fs = new FileStream(path, FileMode.Open);
				BinaryFormatter bf = new BinaryFormatter();

				TreeNodes = (Hashtable)bf.Deserialize(fs);
				fs.Close();

				// load the configuration data
				string path_conf = SavePath.GetSaveSerializablePath() + Path.DirectorySeparatorChar + nextImageNumberFileName;
				fs = new FileStream(path_conf, FileMode.Open);
				bf = new BinaryFormatter();
				TreeNodes = (Hashtable)bf.Deserialize(fs);
				fs.Close();
			
				// load the system names
				string path_portfolio = SavePath.GetSaveSerializablePath() + Path.DirectorySeparatorChar + portFolioFilename;
				fs = new FileStream(path_portfolio, FileMode.Open);
				bf = new BinaryFormatter();
				portfolioNames = (IDictionary) bf.Deserialize(fs);
				fs.Close();
			}
				
			catch(InvalidCastException) { } 
			catch(FileNotFoundException) { return false;  } 
			catch(SerializationException) { return false; } 
			catch (Exception)      { return false; }
			
			return true;
		}
		
		private IDictionary portfolioNames;
		public void AddPortfolioName(string name) {
			// add to hashtable
			
			//ignore case
			if(name == null || name =="") throw new InvailidNameException("Invalid portfolio name");
			// The key is lower case and the value keeps its case, so names differing only in case
			// can't both be added: Add throws ArgumentException.
			portfolioNames.Add(name.ToLower(), name);
		}
		
		public void DeletePortfolioName(string name) {
			// ignore case
			if(name == null || name =="") throw new InvailidNameException("Invalid portfolio name");
			// A name that isn't there is ignored.
			if(portfolioNames.Contains(name.ToLower())) 
				portfolioNames.Remove(name.ToLower());
		}
		
		public ICollection GetPortfolioNames() {
			// Gives the names as first written, not lowered.
			return portfolioNames.Values;
		 }
		
		// Hastable datastructure for the tree nodes
		private IDictionary TreeNodes;
		public TreeNode GetTreeViewRoot() {
			TreeNode _root = new TreeNode("System");
			objectInstance.PopulateChildren(_root, "System");
			return _root;
		}
		
		private void PopulateChildren( TreeNode Parent, string parentPath) {
			PELVORIOTreeNode parent = GetNode(parentPath);
			
			try {
				// Only folders get children; a path with no node throws NullReferenceException,
				// caught below, which ends that branch.
				if(parent.GetNodeType().Equals("Folder")) {
					ArrayList children = parent.GetChildren();
					for (int i = 0; i < children.Count; i++ ) {
						// A "Portfolio" folder is left out only right under the root, and only
						// with that exact case.
						if(parentPath.Equals(root.GetName())) {
							if(((PELVORIOTreeNode)children[i]).GetName().Equals("Portfolio"))
								continue;
						}
						// Child paths keep the names' case; GetNode lowers them.
						string childPath = parentPath + "/" + ((PELVORIOTreeNode)children[i]).GetName();
						TreeNode childNode = new TreeNode(((PELVORIOTreeNode)children[i]).GetName());
						Parent.Nodes.Add(childNode);

						Console.Error.WriteLine(childNode.Nodes.ToString());
						PopulateChildren(childNode, childPath);
					}
				}
			} catch(NullReferenceException) {}
		}// end of method populateChildren()
	}	// end of class System
	
	/// <summary>
	/// This exception is thrown when an attempt to add an element 
	/// is made when an element with the same name already exists.
	/// </summary>
	public class DuplicatedNameException:Exception {
		public DuplicatedNameException() : base() { }
		public DuplicatedNameException(String msgs) : base(msgs) { }
	}

	/// <summary>
	/// This exception is thrown when a name is empty or 
	/// holds characters that a name may not hold.
	/// </summary>
	public class InvailidNameException:Exception {
		public InvailidNameException() : base() { }
		public InvailidNameException(String msgs) : base(msgs) { }
	}

	/// <summary>
	/// This exception is thrown when a tree node is asked for 
	/// what it can't do or hold, or is not found in its path.
	/// </summary>
	public class TreeNodeException:Exception {
		public TreeNodeException() : base() { }
		public TreeNodeException(String msgs) : base(msgs) { }
	}
}
