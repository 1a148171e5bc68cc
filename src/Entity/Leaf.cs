/*
 * A tree node without children, so every child operation throws TreeNodeException. Renaming
 * removes the leaf from the System singleton's dictionary under its parent path, changes the name
 * and adds it back. If the re-add fails, the old name and entry are restored.
 */
using System;
using System.Collections;
namespace PELVORIO.Entity
{
	/// <summary>
	/// Summary description for Leaf.
	/// </summary>
	[Serializable()] public class Leaf : PELVORIOTreeNode
	{
        public Leaf(string name) : base(name)
        {
        }
        public override string GetNodeType()
        {
            return "Leaf";
        }

        public override ArrayList GetChildren()
        {
            throw new TreeNodeException("A List Does not have Children");
        }

        public override void Add(PELVORIOTreeNode c)
        {
            throw new TreeNodeException("Cannot remove from a leaf");
        }

        public override void Remove(PELVORIOTreeNode c)
        {
            throw new TreeNodeException("Cannot remove from a leaf");
        }

        public void SetName(string parentPath, string givenName)
        {
            System s = System.Instance();
            // Example: parent "/a" and name "b" give the old path "/a/b".
            string oldPath = parentPath + "/" + this.name;
            string oldName = this.name;
            PELVORIOTreeNode removedLeaf;
            if (givenName is string && !givenName.Equals(""))
            {
                removedLeaf = s.RemoveLeafToIDictionary(parentPath, oldPath, givenName);
                // A null result means nothing was found at the old path, so the name is left
                // unchanged.
                if (removedLeaf != null)
                {
                    this.name = givenName;
                    try
                    {
                        // An ArgumentException from the re-add undoes the rename: the old name
                        // comes back, the entry is re-added under it, and the caller gets
                        // InvailidNameException.
                        s.AddLeafToIDictionary(parentPath, removedLeaf);
                    }
                    catch (ArgumentException e)
                    {
                        this.name = oldName;
                        s.AddLeafToIDictionary(parentPath, removedLeaf);
                        throw new InvailidNameException("Cannot rename " + oldName);
                    }
                }
                else
                {
                    throw new TreeNodeException("No such a container exists in the path \"" + oldPath + "\".");
                }
            }
            else
            {
                throw new InvailidNameException("Cannot rename " + oldName);
            }
        }

        public new string GetName()
        {
            return this.name;
        }

        public override string ToString()
        {
            string str = "";
            str = str + this.name;
            return str;
        }

	}

}
