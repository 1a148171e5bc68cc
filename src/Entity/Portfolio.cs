/*
 * Holds a named selection of items in two views: a dictionary keyed by lowercased name for lookup
 * and duplicate checks, and an ordered list for display order. Names are registered with the
 * System singleton. The dictionary is saved and loaded with binary serialization under the
 * configured portfolio directory. Items can be laid out one per slide in a PowerPoint
 * presentation, which is then printed or saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using System.Drawing.Printing;
using PELVORIO;

namespace PELVORIO.Entity
{
	/// <summary>
	/// Summary description for Portfolio.
	/// </summary>
	[Serializable()] public class Portfolio : IContainer
	{
		/// <summary>
		/// Keys are lowercased names, so "Photo" and "photo" clash. The dictionary-copy constructor
		/// is the exception and keeps the given keys as they are.
		/// </summary>
		IDictionary<string,Item> Items;
		String FileName;
		/// <summary>
		/// Add and Remove update this list together with Items; ReorderItems replaces it wholesale
		/// without checking it against Items.
		/// </summary>
		ArrayList IndexItems;
		/*
		 * Constructor for viewing only the Items in the Portfolio.
		 * */
		public Portfolio()
		{
			Items = new Dictionary<string,Item>();
			IndexItems = new ArrayList();
		}
		public Portfolio(string name)
		{
			FileName = name;
			Items = new Dictionary<string,Item>();
			IndexItems = new ArrayList();
		}
		#region Constructors
		public Portfolio(IDictionary<string,Item> items)
		{
			Items = new Dictionary<string,Item>(items);
			IndexItems = new ArrayList((ICollection)Items.Values);
		}

		public Portfolio(ICollection items)
		{
			Items = new Dictionary<string,Item>();
			IndexItems = new ArrayList();
			// A repeated name, even one differing only in case, makes Dictionary.Add throw
			// ArgumentException partway through, after the earlier items are already added.
			foreach (Item item in items)
			{
				Items.Add(item.GetName().ToLower(),item);
				IndexItems.Add(item);
			}
		}
		public Portfolio(IContainer cont)
		{
			ICollection<Item> coll = cont.GetItems();
			Items = new Dictionary<string,Item>();
			IndexItems = new ArrayList();
			foreach (Item item in coll)
			{
				Items.Add(item.GetName().ToLower(),item);
				IndexItems.Add(item);
			}
		}
		#endregion

		public ArrayList GetIndexItems()
		{
			return IndexItems;
		}

		public ICollection<Item> GetItems()
		{
			return Items.Values;
		}

		public void Add(Item item)
		{
			if (Items.ContainsKey(item.GetName().ToLower()))
			{
				throw new DuplicatedNameException("Item with name " + item.GetName() + " already in portfolio.");
			}
			Items.Add(item.GetName().ToLower(),item);
			IndexItems.Add(item);
		}

		public void Remove(Item item)
		{
			if (!Items.ContainsKey(item.GetName().ToLower()))
			{
				throw new InvalidOperationException("No such an Item is stored in the portfolio");
			}
			// The list removes the stored instance found by key, which can differ from the
			// argument when two items share a name.
			IndexItems.Remove(Items[item.GetName().ToLower()]);
			Items.Remove(item.GetName().ToLower());
		}
		public void ReorderItems(ArrayList items)
		{
			this.IndexItems = items;
		}
		public void SetName(string newName)
		{
			System s = System.Instance();
			try
			{
				// Deleting the old name first lets a rename to the current name pass the duplicate
				// check.
				if (this.FileName != null)
					s.DeletePortfolioName(this.FileName);
				s.AddPortfolioName(newName);
				this.FileName = newName;
			}
			catch (InvailidNameException e)
			{
				throw e;
			}
			catch (DuplicatedNameException e)
			{
				throw e;
			}
			finally
			{
				// a rename that did not take gives the old name back
				if (this.FileName != null && this.FileName != newName)
					s.AddPortfolioName(this.FileName);
			}
		}

		#region PowerPoint

		public void PrintPowerPoint()
		{
			this.PrintPowerPoint(this.Items.Values);
		}
		public void PrintPowerPoint(ICollection<Item> items)
		{
			PowerPoint.Presentation pre = this.GetPowerPoint(items);
			PrintDialog printDialog = new PrintDialog();
			printDialog.Document = new PrintDocument();
			printDialog.ShowNetwork = true;
			printDialog.AllowSomePages = true;
			DialogResult result = printDialog.ShowDialog();
			// Output is two slides per handout page whatever the dialog returns; Cancel skips
			// printing but still closes the presentation.
			pre.PrintOptions.OutputType = PowerPoint.PpPrintOutputType.ppPrintOutputTwoSlideHandouts;
			if (result == DialogResult.OK)
			{
				pre.PrintOptions.ActivePrinter = printDialog.PrinterSettings.PrinterName;
				// Pages 0 to 9999 pass the whole deck, and the page range picked in the dialog is
				// not read.
				pre.PrintOut(0, 9999, null, 1, Office.MsoTriState.msoFalse);
			}
			pre.Close();
		}
		public PowerPoint.Presentation GetPowerPoint(ICollection<Item> items)
		{
			// Starts a PowerPoint instance and builds one blank slide per item, in the
			// collection's order, with slide numbers counting from 1.
			PowerPoint.Application powPoint = new PowerPoint.ApplicationClass();
			PowerPoint.Presentation pre = powPoint.Presentations.Add(Office.MsoTriState.msoTrue); ;
			int slideID = 0;
			foreach (Item it in items)
			{
				slideID++;
				string cont = it.GetContentLink();
				pre.Slides.Add(slideID, PowerPoint.PpSlideLayout.ppLayoutBlank);
				PowerPoint.Shape shape = pre.Slides[slideID].Shapes.AddPicture(cont, Office.MsoTriState.msoTrue, Office.MsoTriState.msoTrue,
					150, 10, 580, 350);
				PowerPoint.Shape stname = pre.Slides[slideID].Shapes.AddTextbox(Office.MsoTextOrientation.msoTextOrientationHorizontal,
					10, 370, 580, 30);
				PowerPoint.Shape catname = pre.Slides[slideID].Shapes.AddTextbox(Office.MsoTextOrientation.msoTextOrientationHorizontal,
					10, 405, 580, 25);
				PowerPoint.Shape timecreated = pre.Slides[slideID].Shapes.AddTextbox(Office.MsoTextOrientation.msoTextOrientationHorizontal,
					10, 432, 580, 25);
				PowerPoint.Shape commentBox = pre.Slides[slideID].Shapes.AddTextbox(Office.MsoTextOrientation.msoTextOrientationHorizontal,
					10, 460, 680, 70);
				// Each item needs a student and a category set, since their names are read here.
				stname.TextFrame.TextRange.Text = it.GetStudent().GetName();
				catname.TextFrame.TextRange.Text = it.GetCategory().GetName();
				timecreated.TextFrame.TextRange.Text = "Created: " + it.GetTime().ToString();
				commentBox.TextFrame.TextRange.Text = "Comment: " + it.GetPermanentComment();

				shape.ScaleHeight(1, Office.MsoTriState.msoTrue, Office.MsoScaleFrom.msoScaleFromMiddle);
				shape.ScaleWidth(1, Office.MsoTriState.msoTrue, Office.MsoScaleFrom.msoScaleFromMiddle);
				// Chooses the side to fill by aspect ratio. A picture wider than 4:3 fills the
				// slide width and is centered vertically; otherwise it fills the height and is
				// centered horizontally. Example: for 800×400, 3×800 = 2400 > 4×400 = 1600, so it
				// takes the slide width.
				if (3 * shape.Width > 4 * shape.Height)
				{
					shape.Width = pre.PageSetup.SlideWidth;
					shape.Top = (float)(.5 * (pre.PageSetup.SlideHeight - shape.Height));
				}
				else
				{
					shape.Height = pre.PageSetup.SlideHeight;
					shape.Left = (float)(.5 * (pre.PageSetup.SlideWidth - shape.Width));
				}
				shape.Height = (float)(shape.Height * .8);
				shape.Width = (float)(shape.Width * .8);

				// The hex string parses to 16777215, white, for the text-box and picture fills.
				stname.Fill.ForeColor.RGB = Convert.ToInt32("FFFFFF", 16);
				catname.Fill.ForeColor.RGB = Convert.ToInt32("FFFFFF", 16);
				shape.Fill.ForeColor.RGB = Convert.ToInt32("FFFFFF", 16);
				commentBox.Fill.ForeColor.RGB = Convert.ToInt32("FFFFFF", 16);
			}
			return pre;
		}
		public void ExportPowerPoint(String name)
		{
			this.ExportToPowerPoint(this.Items.Values, name);
		}
		public void ExportToPowerPoint(ICollection<Item> items, string filename)
		{
			try
			{
				try
				{
					PowerPoint.Presentation pre = this.GetPowerPoint(items);
					pre.SaveAs(filename, PowerPoint.PpSaveAsFileType.ppSaveAsPresentation, Office.MsoTriState.msoTrue);
				}
				catch (InvalidCastException e)
				{
					throw e;
				}
			}
			finally
			{

			}
		}
		#endregion

		public void Save(String filename)
		{
			System s = System.Instance();
			try
			{
				// Registering the name is best effort: any failure is swallowed and saving goes
				// on.
				s.AddPortfolioName(filename);
			}
			catch( Exception e)
			{}
			this.FileName = filename;
			string path = SystemConfig.Instance().GetSaveDirectoryPath() + Path.DirectorySeparatorChar + SystemConfig.Instance().GetPortfolioDirectoryName() + Path.DirectorySeparatorChar + filename;
			// FileMode.Create overwrites an existing portfolio file of the same name. Only the
			// Items dictionary is written, so the order in IndexItems is not saved.
			FileStream file = new FileStream(path, FileMode.Create);
			// open a file to store Items in 
			global::System.Runtime.Serialization.Formatters.Binary.BinaryFormatter writer = new global::System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			writer.Serialize(file, Items);
			file.Close();
		}

		public void Load(string filename)
		{
			try
			{
				string file = SystemConfig.Instance().GetSaveDirectoryPath() + Path.DirectorySeparatorChar + SystemConfig.Instance().GetPortfolioDirectoryName() + Path.DirectorySeparatorChar + filename;
				FileStream fileStream = new FileStream(file, FileMode.Open);
				global::System.Runtime.Serialization.Formatters.Binary.BinaryFormatter reader = new global::System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				this.Items = (Dictionary<string,Item>) reader.Deserialize(fileStream);
				// Display order is rebuilt from the dictionary's order, so an order set by
				// ReorderItems before saving does not come back.
				this.IndexItems = new ArrayList((ICollection)this.Items.Values);
				fileStream.Close();
			}
			catch (FileNotFoundException e)
			{
				// Not-found and argument failures are rethrown with new messages, and other
				// exceptions pass through unchanged.
				throw new FileNotFoundException("Portfolio " + filename + " not found in PELVORIO system!");
			}
			catch (ArgumentException e)
			{
				throw new ArgumentException("Argument exception thrown!");

			}
		}
	}
}
