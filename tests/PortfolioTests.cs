/*
 * Checks Portfolio: the item order it keeps through Add and Remove, whatever it is built from, and
 * how its name is registered with the System singleton. It also covers how it refuses repeated or
 * unknown items and how Save and Load round-trip by name. The PowerPoint export, made through the
 * stub, is read back and searched as a text outline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELVORIO.Entity;
using Xunit;

namespace PELVORIO.Tests
{
	[Collection("System")]
	public class PortfolioTests
	{
		/// <summary>
		/// Each call writes a new 16x12 picture, so items never share a content file.
		/// </summary>
		static Item MakeItem(string name)
		{
			return new Item(name, WorkingFolder.MakePicture(16, 12));
		}

		[Fact]
		public void PortfolioKeepsItsItemsInOrderAndRegistersItsName()
		{
			Student student = new Student("Eve");
			Item first = MakeItem("First");
			Item second = MakeItem("Second");
			Item third = MakeItem("Third");
			student.Add(first);
			student.Add(second);
			Portfolio portfolio = new Portfolio(student);

			portfolio.Add(third);
			portfolio.Remove(first);
			// Removing first leaves second then third, so the index order follows insertion, with
			// the student's items ahead of the one added later.
			Assert.Equal(new[] { second, third }, portfolio.GetIndexItems().Cast<Item>());
			Assert.Equal(2, portfolio.GetItems().Count);
			// A portfolio built from a dictionary holds just that dictionary's one value.
			Assert.Equal(new[] { first }, new Portfolio((IDictionary<string, Item>)new Dictionary<string, Item> { { "first", first } }).GetIndexItems().Cast<Item>());

			portfolio.SetName("Eve draft");
			// Renaming replaces the registered name, so "Eve draft" must be gone from System's
			// list after this second SetName.
			portfolio.SetName("Eve final");
			string[] names = Entity.System.Instance().GetPortfolioNames().Cast<string>().ToArray();
			Assert.Contains("Eve final", names);
			Assert.DoesNotContain("Eve draft", names);
			new Portfolio().SetName("Eve other");
			// A name already held by another portfolio throws, and after the failed rename "Eve
			// final" is still registered.
			Assert.Throws<ArgumentException>(() => portfolio.SetName("Eve other"));
			Assert.Contains("Eve final", Entity.System.Instance().GetPortfolioNames().Cast<string>());
		}

		[Fact]
		public void PortfolioRefusesADuplicateOrMissingItem()
		{
			Item item = MakeItem("work");
			Portfolio portfolio = new Portfolio(new[] { item });

			Assert.Throws<DuplicatedNameException>(() => portfolio.Add(item));
			// Removing an item the portfolio never held throws rather than being ignored.
			Assert.Throws<InvalidOperationException>(() => portfolio.Remove(MakeItem("other")));
		}

		[Fact]
		public void SavedPortfolioLoadsBackAndAMissingOneIsNamed()
		{
			Item item = MakeItem("work");
			Item last = MakeItem("last");
			Portfolio portfolio = new Portfolio();
			portfolio.Add(item);
			portfolio.Add(last);

			// Saving registers the portfolio's name with System, which the Contains check below
			// relies on.
			portfolio.Save("Saved");
			Portfolio loaded = new Portfolio();
			loaded.Load("Saved");

			loaded.Remove(item);
			// Only last should remain after removing item, both in GetItems and in the index
			// order.
			Assert.Equal(last.GetContentLink(), loaded.GetItems().Single().GetContentLink());
			Assert.Equal(last.GetContentLink(), loaded.GetIndexItems().Cast<Item>().Single().GetContentLink());
			Assert.Contains("Saved", Entity.System.Instance().GetPortfolioNames().Cast<string>());
			// Loading a portfolio that was never saved throws FileNotFoundException, and its
			// message names that portfolio.
			FileNotFoundException missing = Assert.Throws<FileNotFoundException>(() => loaded.Load("Missing"));
			Assert.Contains("Missing", missing.Message);
		}

		[Fact]
		public void ExportLaysOutOneSlidePerItem()
		{
			Student student = new Student("Fay");
			Category category = new Category("Clay");
			foreach (Item item in new[] { MakeItem("bowl"), MakeItem("vase") })
			{
				item.SetPermanentComment("glazed " + item.GetName());
				student.Add(item);
				category.Add(item);
			}
			Portfolio portfolio = new Portfolio(student);

			// Through the PowerPoint stub the export is a plain-text outline, so the asserts
			// search it for each picture path and comment, for the student and category names, and
			// for a second slide.
			portfolio.ExportPowerPoint("Fay.ppt");

			string outline = File.ReadAllText("Fay.ppt");
			foreach (Item item in student.GetItems())
			{
				Assert.Contains(item.GetContentLink(), outline);
				Assert.Contains("Comment: glazed " + item.GetName(), outline);
			}
			Assert.Contains("Slide 2", outline);
			// Tab-prefixed lines hold shape text, so the student and category names were placed as
			// text boxes on a slide.
			Assert.Contains("\tFay at", outline);
			Assert.Contains("\tClay at", outline);
		}
	}
}
