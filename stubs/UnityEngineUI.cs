// stand-in of the Unity UI types that the game's scripts call; not Unity's, and it draws nothing
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	// matched by its object's name
	public class Button : Component { }

	public class Slider : Component
	{
		public float value;
	}
}
