using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELVORIO.Tests
{
	// System and SystemConfig are singletons rooted at the working folder: every test shares one new folder.
	[CollectionDefinition("System")]
	public class SystemCollection : ICollectionFixture<WorkingFolder>
	{
	}

	public class WorkingFolder
	{
		public WorkingFolder()
		{
			// Set before the first Instance() call, so the singletons root their folders here.
			Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pelvorio-" + Guid.NewGuid())).FullName);
		}

		public static string MakePicture(int width, int height)
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
			using (Bitmap picture = new Bitmap(width, height))
				picture.Save(file, ImageFormat.Jpeg);
			return file;
		}

		// runs the job as the next start of the program would: in a new application domain with new singletons
		public static string NextStart(CrossAppDomainDelegate job, string argument)
		{
			// The same setup lets the new domain load the test assemblies; data slots carry the
			// argument and result, since the delegate takes and returns nothing.
			AppDomain domain = AppDomain.CreateDomain("next start", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				domain.SetData("argument", argument);
				domain.DoCallBack(job);
				return (string)domain.GetData("result");
			}
			finally
			{
				// Unloaded even when the job throws.
				AppDomain.Unload(domain);
			}
		}
	}
}
