/// <summary>
/// Three ordered options, First to Third, numbered 0 to 2.
/// </summary>
internal enum InternalOption
{
	First = 0,
	Second = 1,
	Third = 2
}
