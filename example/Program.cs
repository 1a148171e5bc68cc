using System;
using System.IO;
using System.Windows.Forms;
using PELVORIO.Entity;

// Example STUDENT CATEGORY IMAGE...: files a new item for each picture under the student and the
// category, saves the student's portfolio, exports it to STUDENT.ppt and keeps the system for the next run.
class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 3)
		{
			Console.Error.WriteLine("usage: Example STUDENT CATEGORY IMAGE...");
			return 1;
		}
		PELVORIO.Entity.System system = PELVORIO.Entity.System.Instance();
		// Add only when the path is missing, since adding an existing path throws; the Get calls
		// below then always find the node.
		if (system.GetCategory("System/Category/" + args[1]) == null)
			system.AddCategory("System/Category", new Category(args[1]));
		if (system.GetStudent("System/Student/" + args[0]) == null)
			system.AddStudent("System/Student", new Student(args[0]));
		Category category = system.GetCategory("System/Category/" + args[1]);
		Student student = system.GetStudent("System/Student/" + args[0]);

		for (int i = 2; i < args.Length; i++)
		{
			// The item is named after the file without its extension: cat.png gives cat.
			Item item = new Item(Path.GetFileNameWithoutExtension(args[i]), args[i]);
			category.Add(item);
			student.Add(item);
			Console.WriteLine("item " + item.GetName() + ": " + item.GetContentLink());
		}

		Portfolio portfolio = new Portfolio(student);
		// The student name is also the portfolio name and, with .ppt added, the export file: Ann
		// gives Ann.ppt.
		portfolio.Save(args[0]);
		portfolio.ExportPowerPoint(args[0] + ".ppt");
		system.SaveSystem();

		PrintTree(system.GetTreeViewRoot(), "");
		foreach (string name in system.GetPortfolioNames())
			Console.WriteLine("portfolio " + name);
		return 0;
	}

	static void PrintTree(TreeNode node, string indent)
	{
		Console.WriteLine(indent + node.Text);
		foreach (TreeNode child in node.Nodes)
			PrintTree(child, indent + "  ");
	}
}
