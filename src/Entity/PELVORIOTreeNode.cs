using System;
using System.Collections;

namespace PELVORIO.Entity
{
	/// <summary>
	/// Container class of PELVORIO Student Storage system
    /// Implements the PELVORIOTreeNode abstract class
	/// </summary>
	[Serializable()] public abstract class PELVORIOTreeNode
    {
        /// <summary>
        /// Protected so subclass SetName methods can change it. This class has no setter of its
        /// own.
        /// </summary>
        protected string name;
        public PELVORIOTreeNode(string name)
        {
            this.name = name;
        }

        public string GetName()
        {
            return this.name;
        }

        public abstract string GetNodeType();
        public abstract ArrayList GetChildren();
        public abstract void Add(PELVORIOTreeNode c);
        public abstract void Remove(PELVORIOTreeNode c);
        /// <summary>
        /// Abstract, so every node type must supply its own text.
        /// </summary>
        public abstract override string ToString();
	}
}
