using System;
using System.Collections.Generic;
using PELVORIO.Entity;

namespace PELVORIO.Entity {
	// SerializableAttribute
	[Serializable]
	public class Student : Leaf, IContainer
	{
		/// <summary>
		/// Keyed by each item's name as given when added; lookups later use the item's current
		/// name.
		/// </summary>
		private IDictionary<String,Item> Items;
		public Student(string givenName) : base(givenName) {
			Items = new Dictionary<string,Item>();
			
		}// end of constructor
		
		public void SetName(string parentPath, string givenName)
		{			
			base.SetName(parentPath, givenName);
		}// end of method SetName
		
		public  ICollection<Item> GetItems()
		{
			return Items.Values;
		}// end of method GetItems
		
		public void Add(Item item) 
		{
			if(item.GetName().Equals("")) {
				throw new InvailidNameException("Cannot associate an item without a name to a student.");
			}/*catch*/
			// Rejects a name if it or its lower-case form is already a key, so a stored "pen"
			// blocks "Pen".
			if(Items.ContainsKey(item.GetName().ToLower()) || Items.ContainsKey(item.GetName())) {
				throw new DuplicatedNameException("Student already has item with " +
					"name " + item.GetName() + ".");
			}/*catch*/
			
			Items.Add(item.GetName(), item);
			// Links the item back only after it has been stored.
			item.SetStudent(this);
		}// end of method Add

		public bool contains(Item item) {
			if(Items.ContainsKey(item.GetName())) {
				return true;
			}
			return false;
		}
		
		public void RemoveCorruptItem(Item item) {
			Remove(item);
		}// end of method removeItem.
		
		internal void Remove(string name) {
			Items.Remove(name);
		}// end of method remove
		
		internal void Remove(Item item)
		{
			Items.Remove(item.GetName());
		}// end of method remove
	
	}// end of class student
}// end of namespace
