/// <summary>
/// Pair of integers; ReadDynamicTrees fills tet with the decoded code lengths.
/// </summary>
internal struct ami
{
	public int tes;

	public int tet;
}
