namespace ZenviNia.Structure.StructLoads
{
	/// <summary>
	/// A load applied at a node.
	/// </summary>
	public interface IStructPointLoad
	{
	}
	/// <summary>
	/// A load whose magnitude acts along an axis reference and direction.
	/// </summary>
	public interface IStructLoadDirected
	{
	}
	/// <summary>
	/// A load distributed along or over an element.
	/// </summary>
	public interface IStructDistributedLoad
	{
	}
}
