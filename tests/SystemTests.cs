/*
 * Checks the System singleton and its configuration against the shared working folder. The tests
 * cover the storage structure made there, lookups of folders, categories and students by slash
 * paths that ignore case, and renaming of folders and categories along with what they hold. They
 * also cover the tree view and saving that a fresh application domain loads back. Each test uses
 * node names that no other test uses, because the singleton keeps every node between tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELVORIO.Entity;
using Xunit;

namespace PELVORIO.Tests
{
	[Collection("System")]
	public class SystemTests
	{
		[Fact]
		public void StorageStructureIsMadeInTheWorkingFolder()
		{
			SystemConfig config = SystemConfig.Instance();

			// Storage is already laid out in the working folder, including Data/Portfolios, while
			// a fresh empty folder does not count as storage.
			Assert.True(config.IsStorageStructure(Directory.GetCurrentDirectory()));
			Assert.True(Directory.Exists(Path.Combine("Data", "Portfolios")));
			Assert.False(config.IsStorageStructure(Directory.CreateDirectory(Path.GetRandomFileName()).FullName));
		}

		[Fact]
		public void NodesAreFoundUnderTheirPathsIgnoringCase()
		{
			Entity.System system = Entity.System.Instance();
			system.AddFolder("System/Category", new Folder("Terms"));
			// Paths start at the System root and name each node down to the parent, so Drawing's
			// parent path ends in Terms.
			system.AddCategory("System/Category/Terms", new Category("Drawing"));
			system.AddStudent("System/Student", new Student("Bea"));

			// Case is ignored in every path segment, and isFolder is false for a student node even
			// at a valid path.
			Assert.True(system.isFolder("system/STUDENT"));
			Assert.Equal("Terms", system.GetFolder("SYSTEM/category/terms").GetName());
			Assert.Equal("Drawing", system.GetCategory("System/Category/Terms/drawing").GetName());
			Assert.Equal("Bea", system.GetStudent("system/student/BEA").GetName());
			Assert.False(system.isFolder("System/Student/Bea"));
		}

		[Fact]
		public void RenamedFolderKeepsWhatItHoldsAndRefusesBadNames()
		{
			Entity.System system = Entity.System.Instance();
			system.AddFolder("System/Category", new Folder("Year1"));
			system.AddCategory("System/Category/Year1", new Category("Math"));
			Folder folder = system.GetFolder("System/Category/Year1");

			// SetName takes the parent's path as well as the new name, and afterwards the children
			// are found only under the new path.
			folder.SetName("System/Category", "Year2");

			Assert.Equal("Math", system.GetCategory("System/Category/Year2/Math").GetName());
			Assert.Null(system.GetCategory("System/Category/Year1/Math"));
			Assert.Throws<InvailidNameException>(() => folder.SetName("System/Category", ""));
			// Besides an empty name, a name holding a colon is refused.
			Assert.Throws<InvailidNameException>(() => folder.SetName("System/Category", "Year:3"));
		}

		[Fact]
		public void RenamedCategoryMovesUnlessTheNameIsEmptyOrTaken()
		{
			Entity.System system = Entity.System.Instance();
			system.AddCategory("System/Category", new Category("Sketch"));
			system.AddCategory("System/Category", new Category("Paint"));
			Category category = system.GetCategory("System/Category/Sketch");

			category.SetName("System/Category", "Sketches");
			Assert.Same(category, system.GetCategory("System/Category/Sketches"));
			Assert.Null(system.GetCategory("System/Category/Sketch"));

			// A name that differs from a sibling's only in case counts as taken, and a failed
			// rename leaves the name and path unchanged.
			Assert.Throws<InvailidNameException>(() => category.SetName("System/Category", "paint"));
			Assert.Throws<InvailidNameException>(() => category.SetName("System/Category", ""));
			Assert.Equal("Sketches", category.GetName());
			Assert.Same(category, system.GetCategory("System/Category/Sketches"));
		}

		[Fact]
		public void TreeViewLeavesOutThePortfolioFolder()
		{
			Entity.System system = Entity.System.Instance();
			// A folder named Portfolio directly under System is left out of the tree, while other
			// added folders follow Category and Student in the order they were added.
			system.AddFolder("System", new Folder("Portfolio"));
			system.AddFolder("System", new Folder("Archive"));
			system.AddCategory("System/Archive", new Category("Old"));

			TreeNode root = system.GetTreeViewRoot();

			string[] names = root.Nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
			Assert.Equal(new[] { "Category", "Student", "Archive" }, names);
			// Archive is the third node, so its first child is the Old category.
			Assert.Equal("Old", root.Nodes[2].Nodes[0].Text);
		}

		[Fact]
		public void SavedSystemIsLoadedByTheNextStart()
		{
			Entity.System system = Entity.System.Instance();
			system.AddCategory("System/Category", new Category("Kept"));
			system.AddPortfolioName("Kept portfolio");

			// SaveSystem must come before NextStart, because the new domain's singletons only have
			// what was saved.
			system.SaveSystem();

			Assert.Equal("Kept Kept portfolio", WorkingFolder.NextStart(ReadKeptSystem, null));
		}

		static void ReadKeptSystem()
		{
			Entity.System system = Entity.System.Instance();
			string portfolio = system.GetPortfolioNames().Cast<string>().Single(name => name.StartsWith("Kept"));
			// The lookup here uses a lowercase path, so the system loaded in the new domain still
			// finds nodes regardless of case.
			AppDomain.CurrentDomain.SetData("result", system.GetCategory("System/Category/kept").GetName() + " " + portfolio);
		}
	}
}
