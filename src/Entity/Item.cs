/*
 * Stands for one stored piece of content, usually an image, with its name, comment, creation time
 * and links to its category and student. Content files go into the configured item-content
 * directory under names built from the System singleton's image counter, and GetContent reads them
 * back as an Image.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;


namespace PELVORIO.Entity
{
	/// <summary>
	/// Summary description for Item.
	/// </summary>
	[Serializable()] public class Item
	{

		String Name;
		string PermanentComment;
		string ContentLink;
		DateTime TimeCreated;
		Category Cate;
		Student Stud;
		public string GetPermanentComment()
		{
			return PermanentComment;
		}
		public void SetPermanentComment(string comment)
		{
			PermanentComment = comment;
		}
		
		public DateTime GetTime()
		{
			return TimeCreated;
		}
		public void SetTime(DateTime time)
		{
			TimeCreated = time;
		}
		public string GetName()
		{
			return Name;
		}
		public object GetContent()
		{

				// Only links containing ".jpg" are loaded; any other link, or a missing file,
				// gives null.
				if(this.ContentLink.Contains(".jpg"))
				{
					FileInfo f;
					Image img;
					try
					{
						Console.Error.WriteLine("got here");
						f = new FileInfo(ContentLink);
						Console.Error.WriteLine(f.FullName);
						img = Image.FromFile(ContentLink);
						Console.Error.WriteLine("Size of File is : " + img.Size);
						return img;
				
					}
					catch (FileNotFoundException e)
					{
						return null;
					}
				}
				else
					return null;
				
		}
		internal void SetContentLink(string extension)
		{
			string dirname = SystemConfig.Instance().GetSaveItemContentPath()+Path.DirectorySeparatorChar;
			string num = PELVORIO.Entity.System.Instance().getNumberImages().ToString();
			
			// The counter value becomes the file name before incrementNumberImages runs, so later
			// calls build from the counter's new value; with a count of 7 and ".jpg" the link ends
			// in "7.jpg".
			ContentLink = dirname + num + extension;
			PELVORIO.Entity.System.Instance().incrementNumberImages();
		}

		public string GetContentLink()
		{
			return ContentLink;
		}
		public void SetContent(string fileLink)
		{
			// Copies only while no link is set; once an item has content, fileLink is ignored.
			if(GetContentLink() == null)
			{
				this.SetContentLink(".jpg");
				File.Copy(fileLink, this.ContentLink);
			}
		}
		public void SetContent(Object content)
		{
			if(content is Image || content is Bitmap) //content is Image or Bitmap
			{
				if(GetContentLink() == null)
					this.SetContentLink(".jpg");
				string path =  GetContentLink() ;
				FileInfo f = new FileInfo(path);
				if (f.Exists)
				{
					throw new Exception("Image with the same Name Already Exists");
				}
				else
				{
					Console.Error.WriteLine(f.FullName);
					((Image)content).Save(f.FullName);
				}
			}

		}

		public Category GetCategory()
		{
			return this.Cate;
		}
		internal void SetCategory(Category cat)
		{
			if (this.Cate != null)
			{
				// Removing by name from the old category keeps that category from still listing
				// this item after a move.
				Cate.Remove(this.Name);
			}
			this.Cate = cat;
		}
		public Student GetStudent()
		{
			return Stud;
		}
		internal void SetStudent(Student st)
		{
			if (Stud != null)
			{
				Stud.Remove(this.Name);
			}
			Stud = st;
		}
		public Item (String name, string pathToContent)
		{
			Name = name;
			this.SetContentLink(".jpg");
			// File.Copy throws if the source is missing or a file already sits at the new link.
			File.Copy(pathToContent,this.ContentLink);
			TimeCreated = DateTime.Now;
		}
		public Item(String name, Object content)
		{
			if (content is String)
			{
				FileInfo file = new FileInfo((string)content);
				// If the content directory already holds a file with the source's file name, the
				// link points there and SetContent below copies nothing; otherwise a new numbered
				// copy is made.
				if (File.Exists(SystemConfig.Instance().GetSaveItemContentPath() + Path.DirectorySeparatorChar + file.Name))
				{
					this.ContentLink = SystemConfig.Instance().GetSaveItemContentPath() + Path.DirectorySeparatorChar + file.Name;
					TimeCreated = DateTime.Now;
					this.Name = name;
				}
				TimeCreated = DateTime.Now;
				this.Name = name;
				SetContent((string)content);
			}
			else if (content is Image || content is Bitmap) //Image Content
			{
				Name = name;
				SetContentLink(".jpg");
				Console.Error.WriteLine(GetContentLink());
				SetContent(content);
				TimeCreated = DateTime.Now;
				
			}
			else
			{
				throw new Exception(" Not handble Content Format. ");
			}
			

		}

	}
}
