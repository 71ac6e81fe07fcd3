// Stand-in for Spine.Skin: a named skin of a skeleton's data (the host lists the skins; attachments are not kept).
namespace Spine
{
    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() { return Name; }
    }
}
