/*
 * A value holding six doubles, x, y, z and xx, yy, zz, all set together by the constructor;
 * Duplicate returns a new copy with the same six values.
 */
namespace ZenviNia
{
    namespace Structure
    {
		public struct StructAction
		{
			public double x;
			public double y;
			public double z;
			public double xx;
			public double yy;
			public double zz;
			public StructAction(double x, double y, double z, double xx, double yy, double zz)
			{
				this.x = x;
				this.y = y;
				this.z = z;
				this.xx = xx;
				this.yy = yy;
				this.zz = zz;
			}
			public StructAction Duplicate()
			{
				return new StructAction(this.x, this.y, this.z, this.xx, this.yy, this.zz);
			}
		}
	}
}
