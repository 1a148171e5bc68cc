// Stand-in for PowerPoint's object model: PowerPoint cannot run here.
// A presentation keeps the slides and shapes its caller lays out; SaveAs writes them
// to the file as a plain-text outline and PrintOut writes that outline to standard output.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Office;

namespace PowerPoint
{
	public enum PpSlideLayout { ppLayoutBlank }

	public enum PpSaveAsFileType { ppSaveAsPresentation }

	public enum PpPrintOutputType { ppPrintOutputTwoSlideHandouts }

	public interface Application
	{
		Presentations Presentations { get; }
	}

	public class ApplicationClass : Application
	{
		public Presentations Presentations { get; } = new Presentations();
	}

	public class Presentations
	{
		/// <summary>
		/// Unlike PowerPoint, this stub ignores withWindow; in PowerPoint, msoTrue opens the new
		/// presentation in a visible window.
		/// </summary>
		public Presentation Add(MsoTriState withWindow)
		{
			return new Presentation();
		}
	}

	public class Presentation
	{
		public Slides Slides { get; } = new Slides();
		public PageSetup PageSetup { get; } = new PageSetup();
		public PrintOptions PrintOptions { get; } = new PrintOptions();

		public void SaveAs(string fileName, PpSaveAsFileType fileFormat, MsoTriState embedFonts)
		{
			File.WriteAllText(fileName, Outline(1, Slides.Count));
		}

		public void PrintOut(int from, int to, string printToFile, int copies, MsoTriState collate)
		{
			Console.WriteLine("Printer: " + PrintOptions.ActivePrinter + " (" + PrintOptions.OutputType + ")");
			for (int copy = 0; copy < copies; copy++)
				Console.Write(Outline(Math.Max(from, 1), Math.Min(to, Slides.Count)));
		}

		/// <summary>
		/// This stub does nothing here, whereas PowerPoint's Close closes the presentation and its
		/// window.
		/// </summary>
		public void Close()
		{
		}

		private string Outline(int from, int to)
		{
			StringWriter outline = new StringWriter();
			for (int index = from; index <= to; index++)
			{
				outline.WriteLine("Slide " + index);
				foreach (Shape shape in Slides[index].Shapes.List)
				{
					outline.WriteLine("\t" + (shape.FileName ?? shape.TextFrame.TextRange.Text) + " at " + shape.Left + ", "
						+ shape.Top + " size " + shape.Width + " x " + shape.Height);
				}
			}
			return outline.ToString();
		}
	}

	public class PageSetup
	{
		public float SlideWidth = 720;
		public float SlideHeight = 540;
	}

	public class PrintOptions
	{
		public PpPrintOutputType OutputType;
		public string ActivePrinter;
	}

	public class Slides
	{
		private List<Slide> list = new List<Slide>();

		public int Count
		{
			get { return list.Count; }
		}

		public Slide this[int index]
		{
			get { return list[index - 1]; }
		}

		/// <summary>
		/// The layout argument is ignored in this stub, whereas PowerPoint applies it to the new
		/// slide.
		/// </summary>
		public Slide Add(int index, PpSlideLayout layout)
		{
			Slide slide = new Slide();
			list.Insert(index - 1, slide);
			return slide;
		}
	}

	public class Slide
	{
		public Shapes Shapes { get; } = new Shapes();
	}

	public class Shapes
	{
		internal List<Shape> List = new List<Shape>();

		public Shape AddPicture(string fileName, MsoTriState linkToFile, MsoTriState saveWithDocument,
			float left, float top, float width, float height)
		{
			Shape shape = AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, left, top, width, height);
			shape.FileName = fileName;
			return shape;
		}

		public Shape AddTextbox(MsoTextOrientation orientation, float left, float top, float width, float height)
		{
			Shape shape = new Shape();
			shape.Left = left;
			shape.Top = top;
			shape.Width = width;
			shape.Height = height;
			List.Add(shape);
			return shape;
		}
	}

	public class Shape
	{
		internal string FileName;
		public float Left;
		public float Top;
		public float Width;
		public float Height;
		public TextFrame TextFrame = new TextFrame();
		public FillFormat Fill = new FillFormat();

		/// <summary>
		/// Here scaleFrom is ignored and Left and Top never change, whereas PowerPoint's
		/// msoScaleFromMiddle moves them so the shape keeps its centre.
		/// </summary>
		public void ScaleHeight(float factor, MsoTriState relativeToOriginalSize, MsoScaleFrom scaleFrom)
		{
			if (relativeToOriginalSize == MsoTriState.msoTrue && FileName != null)
			{
				using (Image picture = Image.FromFile(FileName))
					Height = picture.Height * 72 / (picture.VerticalResolution > 0 ? picture.VerticalResolution : 96);
			}
			Height *= factor;
		}

		public void ScaleWidth(float factor, MsoTriState relativeToOriginalSize, MsoScaleFrom scaleFrom)
		{
			if (relativeToOriginalSize == MsoTriState.msoTrue && FileName != null)
			{
				using (Image picture = Image.FromFile(FileName))
					Width = picture.Width * 72 / (picture.HorizontalResolution > 0 ? picture.HorizontalResolution : 96);
			}
			Width *= factor;
		}
	}

	public class TextFrame
	{
		public TextRange TextRange = new TextRange();
	}

	public class TextRange
	{
		public string Text = "";
	}

	public class FillFormat
	{
		public ColorFormat ForeColor = new ColorFormat();
	}

	public class ColorFormat
	{
		public int RGB;
	}
}
