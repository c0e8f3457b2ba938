/*
 * Builds scene objects in code: plain GameObjects placed by local position, UI objects carrying a
 * RectTransform, and labels, pictures, input fields, buttons and assets built on top of them.
 * Every sprite is cut from one shared blank texture that is made on first use, so the helpers can
 * be called in any order. Btn is the only builder that checks its input; the others add components
 * and set fields without validation.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builders for the scene: plain and UI objects, labels, pictures, buttons wired to a
/// handler, sprites and trigger boxes. Art is a blank placeholder.
/// </summary>
public static partial class Scene
{
	/// <summary>
	/// Shared by every sprite that BlankSprite makes; it stays null until the first call creates it
	/// at 256 by 256.
	/// </summary>
	static Texture2D blankTexture;

	static Sprite BlankSprite(int width = 100, int height = 100, string name = null)
	{
		if (blankTexture == null)
		{
			blankTexture = new Texture2D(256, 256);
		}
		// The rect starts at the texture's corner and spans width by height pixels, with the pivot
		// in the middle. At 100 pixels per unit the default 100 by 100 sprite is one unit wide,
		// and SpriteObj's default of 50 pixels gives half a unit before scaling.
		Sprite sprite = Sprite.Create(blankTexture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100f);
		if (name != null)
		{
			sprite.name = name;
		}
		return sprite;
	}

	static AudioClip Clip(string name)
	{
		return AudioClip.Create(name);
	}

	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// With worldPositionStays false the local coordinates are kept, so the position set
			// next is relative to the parent.
			go.transform.SetParent(parent, false);
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static SpriteRenderer SpriteObj(string name, Transform parent, float x, float y, float scaleX = 1, float scaleY = 1, int pixels = 50)
	{
		SpriteRenderer renderer = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
		renderer.sprite = BlankSprite(pixels, pixels);
		renderer.transform.localScale = new Vector3(scaleX, scaleY, 1);
		return renderer;
	}

	static Collider Box(GameObject go, float width, float height, float centerY = 0, bool trigger = true)
	{
		Collider collider = go.AddComponent<Collider>();
		collider.isTrigger = trigger;
		collider.size = new Vector3(width, height, 1);
		collider.center = new Vector3(0, centerY, 0);
		return collider;
	}

	static GameObject Ui(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		// Added before parenting so that the transform is a RectTransform, which Panel casts it
		// to.
		go.AddComponent<RectTransform>();
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	static RectTransform Panel(string name, Transform parent, bool active = true)
	{
		return (RectTransform)Ui(name, parent, active).transform;
	}

	static Text Label(Transform parent, string name, string text = "")
	{
		Text label = Ui(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(Transform parent, string name, bool active = true)
	{
		Image image = Ui(name, parent, active).AddComponent<Image>();
		image.sprite = BlankSprite();
		return image;
	}

	/// <summary>
	/// A button named "&lt;class of target&gt;.&lt;handler&gt;" (or "&lt;prefix&gt;.&lt;handler&gt;") whose
	/// click calls target's handler, as the inspector wires it. A label, when given, is a child Text.
	/// </summary>
	static Button Btn(Transform parent, MonoBehaviour target, string handler, string label = null, string prefix = null)
	{
		// Uses reflection over public and non-public instance methods so that a misspelled handler
		// throws an ArgumentException while the scene is built. If the handler is overloaded,
		// GetMethod throws AmbiguousMatchException instead.
		if (target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
		{
			throw new ArgumentException(target.GetType().Name + " has no handler " + handler);
		}
		// For example, a target of class ShopMenu with handler OnBuy gives a button named
		// ShopMenu.OnBuy, and prefix Store makes it Store.OnBuy.
		Button button = NamedButton(parent, (prefix ?? target.GetType().Name) + "." + handler, label);
		button.onClick.AddPersistentListener(target, handler);
		return button;
	}

	static Button NamedButton(Transform parent, string name, string label = null)
	{
		GameObject go = Ui(name, parent);
		Image image = go.AddComponent<Image>();
		image.sprite = BlankSprite();
		Button button = go.AddComponent<Button>();
		button.targetGraphic = image;
		go.AddComponent<ButtonColorizer>();
		if (label != null)
		{
			Label(go.transform, "label", label);
		}
		return button;
	}

	static Text ButtonLabel(Button button)
	{
		// Finds the child that NamedButton adds only when a label is given. For a button built
		// without a label, Find returns null and this line throws a NullReferenceException.
		return button.transform.Find("label").GetComponent<Text>();
	}

	static InputField Field(Transform parent, string name)
	{
		GameObject go = Ui(name, parent);
		InputField field = go.AddComponent<InputField>();
		field.textComponent = Label(go.transform, "text");
		return field;
	}

	static ButtonAttention Attention(Component button)
	{
		ButtonAttention attention = button.gameObject.AddComponent<ButtonAttention>();
		attention.animator = button.gameObject.AddComponent<Animator>();
		return attention;
	}

	static T NewMenu<T>(Transform parent) where T : GameEngineMenu
	{
		return Ui(typeof(T).Name, parent).AddComponent<T>();
	}

	static T Asset<T>(string name) where T : ScriptableObject
	{
		T asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		return asset;
	}
}
