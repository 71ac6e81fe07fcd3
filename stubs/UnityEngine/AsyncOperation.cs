// Stand-in for UnityEngine.AsyncOperation: done at the end of the frame it was made in.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly int m_Frame = Time.frameCount;
        public bool allowSceneActivation { get; set; } = true;
        public virtual bool isDone { get { return Time.frameCount > m_Frame; } }
        public float progress { get { return isDone ? 1f : 0f; } }
    }
}
