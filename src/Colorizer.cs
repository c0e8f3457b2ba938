using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The colour themes. The chosen theme is kept in storage; applying it paints the foreground
/// colour on every receiver and sets the camera background to the background colour.
/// Receivers left unset are looked up in the scene the first time a theme is applied.
/// </summary>
public class Colorizer : MonoBehaviour
{
	const string kKeyColorIndex = "ColorIndex";

	public List<ColorSet> colorSets = new List<ColorSet>();

	public Camera targetCamera;

	public Menu[] menus;
	public Driver driver;
	public LevelManager levelManager;
	public Goal goal;
	public Starter starter;
	public Stats stats;
	public Firework[] fireworks;
	public ParticleEmitter[] particleEmitters;

	int colorIndex = -1;
	ColorSet lastSetColor_;
	bool receiversFound = false;
	bool started = false;

	/// <summary>
	/// The theme applied last, or the stored one when none was applied yet.
	/// </summary>
	public ColorSet lastSetColor
	{
		get
		{
			if (lastSetColor_ == null)
			{
				lastSetColor_ = GetCurrentColorSet();
			}
			return lastSetColor_;
		}
	}

	void Awake()
	{
		LoadColorIndex();
	}

	/// <summary>
	/// Particle emitters make their pool in their own Awake, so they are painted from Start on.
	/// </summary>
	void Start()
	{
		started = true;
		if (lastSetColor_ != null)
		{
			PaintParticleEmitters(lastSetColor_.colorFore);
		}
	}

	public void IncreaseColorIndex()
	{
		LoadColorIndex();
		colorIndex = (colorIndex + 1) % colorSets.Count;

		GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt(kKeyColorIndex, colorIndex);
		GameEngineSingleton<GameEngineStorage>.Instance.Save();
	}

	public void ApplyCurrentColorIndex()
	{
		lastSetColor_ = GetCurrentColorSet();
		Color colorFore = lastSetColor_.colorFore;

		Camera backgroundCamera = targetCamera != null ? targetCamera : Camera.main;
		if (backgroundCamera != null)
		{
			backgroundCamera.backgroundColor = lastSetColor_.colorBack;
		}

		FindReceivers();

		if (menus != null)
		{
			foreach (Menu menu in menus)
			{
				if (menu != null)
				{
					menu.SetColor(colorFore);
				}
			}
		}
		if (driver != null)
		{
			driver.SetColor(colorFore);
		}
		if (levelManager != null)
		{
			levelManager.SetColor(colorFore);
		}
		if (goal != null)
		{
			goal.SetColor(colorFore);
		}
		if (starter != null)
		{
			starter.SetColor(colorFore);
		}
		if (stats != null)
		{
			stats.SetColor(colorFore);
		}
		if (fireworks != null)
		{
			foreach (Firework firework in fireworks)
			{
				if (firework != null)
				{
					firework.SetColor(colorFore);
				}
			}
		}
		if (started)
		{
			PaintParticleEmitters(colorFore);
		}
	}

	public string GetCurrentColorName()
	{
		return GetCurrentColorSet().name;
	}

	void PaintParticleEmitters(Color color)
	{
		if (particleEmitters == null)
		{
			return;
		}
		foreach (ParticleEmitter particleEmitter in particleEmitters)
		{
			if (particleEmitter != null)
			{
				particleEmitter.SetColor(color);
			}
		}
	}

	ColorSet GetCurrentColorSet()
	{
		LoadColorIndex();
		return colorSets[colorIndex];
	}

	/// <summary>
	/// A stored index past the end of the list (the list got shorter) starts over at the first
	/// theme.
	/// </summary>
	void LoadColorIndex()
	{
		if (colorSets == null)
		{
			colorSets = new List<ColorSet>();
		}
		if (colorSets.Count == 0)
		{
			AddDefaultColorSets();
		}

		if (colorIndex < 0)
		{
			colorIndex = GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt(kKeyColorIndex, 0);
		}
		if (colorIndex < 0 || colorIndex >= colorSets.Count)
		{
			colorIndex = 0;
		}
	}

	void AddDefaultColorSets()
	{
		colorSets.Add(new ColorSet("Night", new Color(1.0f, 1.0f, 1.0f), new Color(0.12f, 0.14f, 0.2f)));
		colorSets.Add(new ColorSet("Neon", new Color(0.2f, 1.0f, 0.6f), new Color(0.05f, 0.05f, 0.1f)));
		colorSets.Add(new ColorSet("Sunset", new Color(1.0f, 0.75f, 0.3f), new Color(0.35f, 0.1f, 0.25f)));
		colorSets.Add(new ColorSet("Ice", new Color(0.75f, 0.95f, 1.0f), new Color(0.1f, 0.25f, 0.4f)));
	}

	/// <summary>
	/// Only active objects are found, so receivers that start hidden must be set on the fields.
	/// </summary>
	void FindReceivers()
	{
		if (receiversFound)
		{
			return;
		}
		receiversFound = true;

		if (menus == null || menus.Length == 0)
		{
			menus = FindObjectsOfType<Menu>();
		}
		if (driver == null)
		{
			driver = FindObjectOfType<Driver>();
		}
		if (levelManager == null)
		{
			levelManager = FindObjectOfType<LevelManager>();
		}
		if (goal == null)
		{
			goal = FindObjectOfType<Goal>();
		}
		if (starter == null)
		{
			starter = FindObjectOfType<Starter>();
		}
		if (stats == null)
		{
			stats = FindObjectOfType<Stats>();
		}
		if (fireworks == null || fireworks.Length == 0)
		{
			fireworks = FindObjectsOfType<Firework>();
		}
		if (particleEmitters == null || particleEmitters.Length == 0)
		{
			particleEmitters = FindObjectsOfType<ParticleEmitter>();
		}
	}
}
