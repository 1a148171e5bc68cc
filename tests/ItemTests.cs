/*
 * Checks how Item stores its picture and where it can be filed. Each new item gets the next number
 * as a .jpg under the configured item content path, whether it is built from a file path, a Bitmap
 * or an object. That count carries on in a fresh application domain. Adding an item to a second
 * category moves it out of the first, and empty or repeated names are refused.
 */
using System;
using System.Drawing;
using System.IO;
using PELVORIO.Entity;
using Xunit;

namespace PELVORIO.Tests
{
	[Collection("System")]
	public class ItemTests
	{
		[Fact]
		public void ItemsAreNumberedPicturesInTheImagesFolderAfterARestartToo()
		{
			Item copied = new Item("copied", WorkingFolder.MakePicture(30, 20));
			Item saved = new Item("saved", new Bitmap(40, 10));
			Item given = new Item("given", (object)WorkingFolder.MakePicture(6, 6));

			// The first number is read back from the link rather than fixed, because earlier tests
			// in the shared folder have already used some numbers; the later asserts only need
			// each item to take the next one.
			int number = int.Parse(Path.GetFileNameWithoutExtension(copied.GetContentLink()));
			Assert.Equal(Path.Combine(SystemConfig.Instance().GetSaveItemContentPath(), number + ".jpg"), copied.GetContentLink());
			Assert.Equal(number + 1 + ".jpg", Path.GetFileName(saved.GetContentLink()));
			using (Image content = (Image)copied.GetContent())
				Assert.Equal(new Size(30, 20), content.Size);
			using (Image content = (Image)saved.GetContent())
				Assert.Equal(new Size(40, 10), content.Size);
			using (Image content = (Image)given.GetContent())
				Assert.Equal(new Size(6, 6), content.Size);
			Assert.Equal(new[] { "copied", "saved", "given" }, new[] { copied.GetName(), saved.GetName(), given.GetName() });
			// Three items were made above, so the item made in the restarted domain from a 5x5
			// picture must take number + 3, which shows the counter carries on after a new start.
			Assert.Equal(number + 3 + ".jpg", Path.GetFileName(WorkingFolder.NextStart(MakeItem, WorkingFolder.MakePicture(5, 5))));
		}

		/// <summary>
		/// This runs in the new domain, and CrossAppDomainDelegate takes no parameters, so the
		/// picture path comes in and the content link goes back through the domain's data slots.
		/// </summary>
		static void MakeItem()
		{
			AppDomain domain = AppDomain.CurrentDomain;
			domain.SetData("result", new Item("after restart", (string)domain.GetData("argument")).GetContentLink());
		}

		[Fact]
		public void ItemIsFiledUnderOneCategoryAtATime()
		{
			Category drawing = new Category("Drawing");
			Category painting = new Category("Painting");
			Student student = new Student("Cleo");
			Item item = new Item("work", WorkingFolder.MakePicture(8, 8));
			drawing.Add(item);
			student.Add(item);

			// Adding the item to painting takes it out of drawing, so the item's category is the
			// last one it was added to.
			painting.Add(item);
			Assert.False(drawing.contains(item));
			Assert.True(painting.contains(item));
			Assert.Same(painting, item.GetCategory());

			student.RemoveCorruptItem(item);
			Assert.False(student.contains(item));
		}

		[Fact]
		public void UnnamedOrDuplicateItemsAreRefused()
		{
			Item item = new Item("Work", WorkingFolder.MakePicture(8, 8));
			Item unnamed = new Item("", (object)item.GetContentLink());
			Category category = new Category("Prints");
			Student student = new Student("Dan");
			category.Add(item);
			student.Add(item);

			Assert.Throws<DuplicatedNameException>(() => category.Add(item));
			Assert.Throws<DuplicatedNameException>(() => student.Add(item));
			// unnamed reuses item's picture link, yet the expected error is the one for a bad
			// name, not for a duplicate.
			Assert.Throws<InvailidNameException>(() => category.Add(unnamed));
			Assert.Throws<InvailidNameException>(() => student.Add(unnamed));
		}
	}
}
