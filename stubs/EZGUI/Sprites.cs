// Stand-in for EZ GUI / SpriteManager 2 sprites (SpriteRoot, PackedSprite, TextureAnim, SpriteText,
// SpriteManager, EZTransitionList): they hold their colour, size, text and the animation frame
// they show; no rendering.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width = 1f;
	public float height = 1f;

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}

public class TextureAnim
{
	public string name;
}

public class PackedSprite : SpriteRoot
{
	public TextureAnim[] textureAnimations = new TextureAnim[0];

	/// <summary>
	/// The animation shown (-1: the static frame) and its frame.
	/// </summary>
	public int animIndex = -1;
	public int frame;

	public void PlayAnim(int anim)
	{
		PlayAnim(anim, 0);
	}

	public void PlayAnim(int anim, int frame)
	{
		SetFrame(anim, frame);
	}

	public void PlayAnim(string name)
	{
		for (int i = 0; i < textureAnimations.Length; i++)
			if (textureAnimations[i].name == name)
			{
				PlayAnim(i, 0);
				return;
			}
		Debug.LogWarning("Animation \"" + name + "\" not found on " + gameObject.name);
	}

	public void SetFrame(int anim, int frame)
	{
		animIndex = anim;
		this.frame = frame;
	}

	public void RevertToStatic()
	{
		animIndex = -1;
		frame = 0;
	}
}

public class SpriteText : MonoBehaviour
{
	public float characterSize = 1f;
	public float CharacterSpacing = 1f;
	string text = "";

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}
}

public class SpriteManager : MonoBehaviour
{
}

public class EZTransitionList
{
}
