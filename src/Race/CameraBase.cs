/*
 * Common shape for race cameras. A subclass receives the followed target, rig root and camera from
 * setTargetAndCamera() before init(), and fixedUpdate() drives it each tick. Steering input is
 * kept in m_dir, and the remaining hooks do nothing unless overridden.
 */
using UnityEngine;

namespace Race
{
	public abstract class CameraBase
	{
		  protected Transform _camera_root;
		  protected Transform _camera;
		  protected Transform _target;
		  protected int m_dir;

		  protected CameraBase()
		  {
		  }

		  public virtual void setTargetAndCamera(Transform car, Transform root, Transform camera)
		  {
				_target = car;
				_camera_root = root;
				_camera = camera;
		  }
        
		  public abstract  void init ();

		  public abstract void fixedUpdate (float dt);


		  public virtual void inputDir (int dir)
		  {
				m_dir = dir;
		  }

		  public virtual void setCarMaxSpeed (float maxSpeed)
		  {
				
		  }
        
		  public virtual void reset ()
		  {
				
		  }

		  public virtual void destroy ()
		  {
				
		  }
	}
}
