/*
 * Base animation whose Step does nothing; once Done is set, the scene removes the animation
 * instead of stepping it.
 */
namespace DialogueEngine.Objects
{
    public class Animation
    {
        private bool done;

        public virtual void Step()
        {
           
        }

        public bool Done
        {
            get { return done; }
            set { done = value; }
        }

        public Animation()
        {
           
        }
    }
}
