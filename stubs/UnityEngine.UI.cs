// Stand-in for Unity's UI: the members that the game's scripts call. A text set is one line on
// the console.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string text_ = "";
        public Color color;
        public int fontSize;

        public string text
        {
            get { return text_; }
            set
            {
                if (value != text_) Engine.Say(gameObject.name + " reads \"" + value.Trim() + "\"");
                text_ = value;
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour { }
}
