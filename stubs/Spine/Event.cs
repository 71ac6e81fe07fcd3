// Stand-in for Spine.Event and Spine.EventData: a user event keyed on an animation's timeline (its data holds the
// name), handed to AnimationState.Event listeners when the animation passes its time.
namespace Spine
{
    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() { return Name; }
    }

    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public EventData Data { get; }
        /// <summary>The time of the event on its animation's timeline, in seconds.</summary>
        public float Time { get; }
        public override string ToString() { return Data.Name; }
    }
}
