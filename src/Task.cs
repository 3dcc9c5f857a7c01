namespace GalriVo.Inverse
{
    /// <summary>
    /// One step run by a TaskBasedManager: Start once, Update each frame until IsDone, then End.
    /// </summary>
    public abstract class Task
    {
        public virtual void Start()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void End()
        {
        }

        public virtual bool IsDone()
        {
            return true;
        }
    }
}
