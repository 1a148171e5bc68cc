// Stand-in for the Office part of PowerPoint's object model: PowerPoint cannot run here.
// Only the values that PELVORIO's Portfolio passes to PowerPoint.
namespace Office
{
	/// <summary>
	/// Office numbers msoTrue -1 and msoFalse 0; these are 0 and 1.
	/// </summary>
	public enum MsoTriState { msoTrue, msoFalse }

	public enum MsoTextOrientation { msoTextOrientationHorizontal }

	public enum MsoScaleFrom { msoScaleFromMiddle }
}
