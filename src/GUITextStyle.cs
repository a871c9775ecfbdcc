using UnityEngine;

/// <summary>
/// GUIText Style.
/// 
/// Wrapper class around the GUIEd_TextStyle (mono) object.
/// 
/// </summary>
public class GUITextStyle
{
	/// <summary>
	/// The backing mono text style.
	/// </summary>
	private GUIEd_TextStyle	_textStyle;

	/// <summary>
	/// Materials that are using this style.
	/// </summary>
	private BetterList<Material>	_materials = new BetterList<Material>(16);

	public GUITextStyle(GUIEd_TextStyle textStyle)
	{
		_textStyle = textStyle;
	}

	/// <summary>
	/// Gets the style name
	/// </summary>
	/// <returns>The style name</returns>
	public string	getName()
	{
		return _textStyle.name;
	}

	/// <summary>
	/// Add a material that will be updated with this text style.
	/// 
	/// If the material already exists it will be updated to reflect the current style.
	/// </summary>
	/// <param name="material">The material to add</param>
	public void	AddMaterial(Material material)
	{
		// If the material already exists then remove it.
		int index = 0;
		foreach(Material mat in _materials)
		{			
			// Materials are matched by name, not reference, so a new material with the same name
			// replaces the old entry.
			if(mat.name == material.name)
			{
				_materials.RemoveAt(index);
				break;	// Only one of the material should exist
			}

			index++;
		}

		// Add the material to the list of materials that need to be updated.
		_materials.Add(material);
	}

	/// <summary>
	/// Remove the material from the Materials.
	/// </summary>
	public void RemoveMaterial(Material material)
	{
		_materials.Remove(material);
	}

	private	Vector4	Edge
	{
		get
		{
			float cutoff = _textStyle.edge;

			// The anti-alias edge starts aascale below the cutoff; for example edge 0.5 and
			// aascale 0.1 give (0.5, 0.4).
			float aa = cutoff - _textStyle.aascale;

			return new Vector4(cutoff, aa, 0.0f, 0.0f);
		}
	}

	private	Vector4	Outline
	{
		get
		{
			float x = _textStyle.outline * 0.1f;

			// Style values are in tenths; outlinesize 5 gives y = z = 1.5, and with aascale 0.1, w
			// = 1.4.
			float y = 1.0f + _textStyle.outlinesize * 0.1f;
			float z = y;

			float w = y - _textStyle.aascale;

			return new Vector4(x, y, z, w);
		}
	}

	private	Color	OutlineColor
	{
		get
		{
			return _textStyle.outlineColor;
		}
	}

	private	Vector4	Glow(Texture texture)
	{
		// The glow offset is turned from pixels into UV units; y is negated to flip the axis. Glow
		// 2 on a 256-pixel texture gives 0.0078125. Without a texture the raw values are used.
		float x = _textStyle.glowx / (texture == null ? 1.0f : texture.width);
		float y = _textStyle.glowy / (texture == null ? -1.0f : -texture.height);

		float z = _textStyle.glowstart;
		float w = _textStyle.glowend;

		return new Vector4(x, y, z, w);
	}

	private	Color	GlowColor
	{
		get
		{
			return _textStyle.glowColor;
		}
	}

	/// <summary>
	/// Configures the shaders using the text style.
	/// </summary>
	public void	ConfigureShaders()
	{
		if(_materials == null || _materials.Count == 0)
		{
			return;
		}

		int count = _materials.Count;

		int index = 0;
		// count tracks how many entries are still to be visited; index only moves on a live
		// material, since RemoveAt shifts the next one into the same slot.
		while(count > 0)
		{
			Material mat = _materials[index];
			
			if(mat != null)
			{
				ConfigureShader(mat);

				index++;
				count--;
			}
			else
			{
				// Remove any dead materials
				_materials.RemoveAt(index);
				count--;
			}
		}
	}

	/// <summary>
	/// Configures the shader of the specified material using the text style.
	/// </summary>
	/// <param name="material">Material to configure.</param>
	private void	ConfigureShader(Material material)
	{
		// The glow offset depends on this material's own main texture, so each material is set up
		// separately.
		Texture	texture = material.GetTexture("_MainTex");
		
		Vector4	edge = Edge;
		Vector4	outline = Outline;
		Vector4	glow = Glow(texture);

		Color outlinecol = OutlineColor;
		Color glowcol = GlowColor;
		
		material.SetVector("_Edge", edge);
		material.SetVector("_Outline", outline);
		material.SetVector("_Glow", glow);
		
		material.SetColor("_OutlineColor", outlinecol);
		material.SetColor("_GlowColor", glowcol);
	}
}
