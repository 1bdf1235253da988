/*
 * Base of the objects that MainLoop ticks every frame. Creating one registers it with the loop,
 * recycle takes it out again; subclasses call base.recycle and then free their own objects.
 */
namespace Race
{
    public class LoopBaseObject
    {
        public LoopBaseObject()
        {
            Singleton<MainLoop>.Instance.addObject(this);
        }

        public virtual void onUpdate()
        {
        }

        public virtual void onFixedUpdate()
        {
        }

        public virtual void recycle()
        {
            Singleton<MainLoop>.Instance.removeObject(this);
        }
    }
}
