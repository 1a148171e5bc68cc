/*
 * A folder node in the storage tree that keeps its child nodes in an untyped list. Renaming checks
 * the new name and asks the System singleton to rename the folder under its parent path. The local
 * name changes only after that call returns, so a throw there leaves the old name in place.
 */
using System;
using System.Collections;
namespace PELVORIO.Entity
{
	/// <summary>
	/// Summary description for Folder.
	/// </summary>
	[Serializable()]public class Folder : PELVORIOTreeNode
    {
        private ArrayList children;

        public Folder(string name) : base(name)
        {
            this.children = new ArrayList();
        }

        public override ArrayList GetChildren()
        {
            return this.children;
        }

        public override string GetNodeType()
        {
            return "Folder";
        }

        public override void Add(PELVORIOTreeNode treeNode)
        {
            children.Add(treeNode);
        }
        public override void Remove(PELVORIOTreeNode treeNode)
        {
            // ArrayList.Remove drops only the first match by Equals and does nothing if the node
            // is absent.
            children.Remove(treeNode);
        }

        public override string ToString()
        {
            string str = "";
            str = str + this.name;
            foreach (PELVORIOTreeNode tn in this.children)
            {
                tn.ToString();
            }
            return str;
        }

        public void SetName(string parentPath, string newName)
        {
            System s = System.Instance();
            if (newName == null || newName.Equals(""))
            {
                throw new InvailidNameException("Empty names are not valid");
            }
            // Sixteen characters are rejected, so "a/b" or "x*" fail while "." or "-" pass.
            if (newName.Contains("?") || newName.Contains("/") || newName.Contains("\\") || newName.Contains("\"")
                || newName.Contains(":") || newName.Contains(";") || newName.Contains("=") || newName.Contains(",")
                || newName.Contains("<") || newName.Contains(">") || newName.Contains("{") || newName.Contains("}")
                || newName.Contains("|") || newName.Contains("&") || newName.Contains("*") || newName.Contains("'"))
            {
                throw new InvailidNameException("Invalid characters in name");
            }

            s.RenameFolder(parentPath, this, newName);
            this.name = newName;
        }
    }
}
