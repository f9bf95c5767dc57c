/*
 * Holds an integer offset and size pair for a single region.
 */
namespace Cameras.Zenlano.Entitys;

internal class ROIEntity
{
	public int Offset { get; set; }

	public int Size { get; set; }
}
