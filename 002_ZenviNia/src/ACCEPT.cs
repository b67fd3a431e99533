/*
 * Two-valued enum with YES numbered 0 and NO numbered 1.
 */
namespace ZenviNia
{
	public enum ACCEPT
	{
		YES = 0,
		NO = 1
	}
}
