/*
 * Holds close and far cubemap speed values as plain settable properties.
 */
namespace Race
{
	public class CarShaderData
	{
		public float _closeCubemapSpeed
		{
			get;
			set;
		}

		public float _farCubemapSpeed
		{
			get;
			set;
		}

		public CarShaderData ()
		{
		}
	}
}
