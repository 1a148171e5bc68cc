/*
 * Contract for types that hold Item objects: they return them as a collection and accept new ones.
 */
using System.Collections.Generic;
using PELVORIO.Entity;

namespace PELVORIO.Entity {
	public interface IContainer {
		ICollection<Item> GetItems();
		void Add(Item item);
	}
}
