/*
 * Keeps a category's items in a dictionary keyed by exact, case-sensitive name. Add registers an
 * item and points the item back at this category, while the internal Remove overloads let an item
 * drop itself when it moves elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PELVORIO.Entity
{
	/// <summary>
	/// Summary description for Category.
	/// </summary>
	[Serializable()] public class Category : Leaf, IContainer 
	{
		IDictionary<string,Item> Items;
		public Category(String name) : base(name)
		{
			Items = new Dictionary<string,Item>();

		}

		public ICollection<Item> GetItems()
		{
			return Items.Values;
		}

		public void Add(Item item)
		{
            if (item.GetName().Equals(""))
            {
                throw new InvailidNameException("Cannot add an item without a name to a Category");
            }
            if (!Items.ContainsKey(item.GetName()))
			{
				Items.Add(item.GetName(),item);
				// SetCategory first removes the item by name from any earlier category, so moving
				// an item here drops it from the one it was in.
				item.SetCategory(this);

			}
			else
			{
				throw new DuplicatedNameException("Category already has item with name " + item.GetName() + ".");
			}
		}

		public void SetName(string path,String name)
		{
			base.SetName(path,name);
		}

		public string GetName()
		{
			return base.GetName();
		}

		internal void Remove(String name)
		{
			Items.Remove(name);
		}
		internal void Remove(Item item)
		{
			Items.Remove(item.GetName());
		}
		public bool contains(Item item)
		{
			if(Items.ContainsKey(item.GetName()))
			{
				return true;
			}
			else
				return false;
		}
	}
}
