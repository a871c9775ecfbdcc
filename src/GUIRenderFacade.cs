using System;
using System.Collections.Generic;
using UnityEngine;
using DeepThought;

/// <summary>
/// Facade class to handle Rendering of gui information.
/// </summary>
public class GUIRenderFacade : Neuron
{
	private byte					_guiCamStartDepth;
	private List<Neuron>			_cameraNodes = new List<Neuron>();

	// Data Repositories
	private Dictionary<string, GameObject>	_cameras = new Dictionary<string, GameObject>();
	private Dictionary<string, Material>	_materialDictionary;

	#region Construction
	
	/// <summary>
	/// Creates a new instance of the <see cref="GUIRenderFacade"/> class.
	/// </summary>
	/// <param name="parent">
	/// Parent
	/// </param>
	/// <param name="parameters">
	/// Parameters
	/// </param>
	public	GUIRenderFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		Neuron cameraRoot = tryGetChild("guiCameras");
		if (cameraRoot != null) {
			Neuron startDepth = cameraRoot.tryGetChild("guiCamStartDepth");
			if(startDepth != null)
			{
				// The start depth is cut to a byte, so values outside 0 to 255 wrap.
				_guiCamStartDepth = (byte)startDepth.getValue().getNumber ();
			}
			cameraRoot.getChildren("camera", _cameraNodes);
		}
		
		// Prepare Material Dictionary
		_materialDictionary = new Dictionary<string, Material>();

		// Initialize the Rendering.
		Initialise();
	}
	
	#endregion
		
	#region StaticInitialisation
	
	public	static	void	StaticInitialise()
	{
		// Registers plain Neurons under the "camera" name so camera nodes in the tree can be
		// built.
		NeuronFactoryStore.add<Neuron>("camera");
	}
	
	#endregion
	
	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	private	void	Initialise()
	{
		Debug.Log ("Initialising GUI Rendering");

		foreach (Neuron camRoot in _cameraNodes) {
			CreateCamera(camRoot);
		}

		Facades<GUIRenderFacade>.Register(this);
	}

	/// <summary>
	/// Gets the shared GUI material.
	/// </summary>
	/// <returns>
	/// The shared GUI material.
	/// </returns>
	/// <param name='materialName'>
	/// Material name.
	/// </param>
	/// <param name='texture'>
	/// Texture.
	/// </param>
	/// <param name='gradientTexture'>
	/// Gradient texture.
	/// </param>
	/// <param name='distanceFont'>
	/// If set to <c>true</c> distance font.
	/// </param>
	public Material GetSharedGuiMaterial(string materialName, Texture texture = null, 
		string shaderName = "Custom/VertexColorUnlit", string gradientTexture = null, bool distanceFont = false)
	{
		if(materialName == null)
		{
			Debug.LogError("Material name is null!");
			return null;
		}
		
		// Safety Check
		if (_materialDictionary == null) {
			_materialDictionary = new Dictionary<string, Material>();
		}

		// Materials are cached by name only; a later call with the same name returns the first
		// material even if texture or shader differ.
		if (_materialDictionary.ContainsKey(materialName))
		{
			return _materialDictionary[materialName];
		}

		Shader shader = Shader.Find(shaderName);
		if (shader == null)
		{
			Debug.LogError("Could not find shader " + shaderName);
			return null;
		}

		Material material = new Material(shader);

		material.name = materialName;

		if (texture != null)
		{
			material.mainTexture = texture;
		}
		
		if(gradientTexture != null)
		{
			if(material.HasProperty("_" + "GradientMap"))	// Must use the _ as that will strip ShaderLabs out of the property name
			{			
				Texture gradientLUT = null;
				if(gradientLUT == null)
				{
					Debug.LogError("ELDELIA - GUIObject::GetSharedGuiMaterial Could not Load Gradient: " + gradientTexture);
				}
				else
				{
					material.SetTexture("_GradientMap", gradientLUT);
				}
			}
		}

		_materialDictionary[materialName] = material;

		return material;
	}

	#region Cameras

	/// <summary>
	/// Gets the specified camera.
	/// </summary>
	/// <returns>
	/// The camera.
	/// </returns>
	/// <param name='name'>
	/// Name.
	/// </param>
	public Camera GetCamera(string name)
	{
		return _cameras[name].camera;
	}
	
	/// <summary>
	/// Hases the specified camera.
	/// </summary>
	/// <returns>
	/// The camera.
	/// </returns>
	/// <param name='name'>
	/// Name.
	/// </param>
	public bool HasCamera(string name)
	{
		return _cameras.ContainsKey (name);
	}

	/// <summary>
	/// Refreshs the camera.
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	public void RefreshCamera(string name)
	{
		if (!HasCamera (name))
			return;

		// A half-height orthographic size maps one world unit to one screen pixel; a height of 768
		// gives 384.
		GetCamera(name).orthographicSize = Facades<GUILayoutFacade>.Instance.ScreenHeight * 0.5f;
	}

	/// <summary>
	/// Refreshs the cameras.
	/// </summary>
	public void Refresh()
	{
		foreach (GameObject camera in _cameras.Values) {
			camera.camera.orthographicSize = Facades<GUILayoutFacade>.Instance.ScreenHeight * 0.5f;
		}
	}

	/// <summary>
	/// Adds the camera.
	/// </summary>
	/// <returns>
	/// The camera.
	/// </returns>
	/// <param name='name'>
	/// Name.
	/// </param>
	public Neuron AddCamera(string name)
	{
		Neuron cameraRoot = getChild("guiCameras");
		// A new camera node starts with depth 0 and farClipPlane 102; the far clip value overrides
		// the default of 1 set in CreateCamera.
		Neuron camera = cameraRoot.addChild("camera", name, "0");

		// Initialise camera values.
		camera.setValue("depth", 0.0f);
		camera.setValue("farClipPlane", 102.0f);

		CreateCamera(camera);

		return camera;
	}

	/// <summary>
	/// Creates the camera.
	/// </summary>
	/// <returns>
	/// The camera.
	/// </returns>
	/// <param name='camRootNode'>
	/// Camera root node.
	/// </param>
	protected bool CreateCamera(Neuron camRootNode)
	{
		if (camRootNode == null)
		{
			Debug.LogWarning("ELDELIA - GUIRenderFacade::CreateCamera - the cam root node passed in is not valid, no camera will be created.");
			return false;
		}

		GameObject camGo = new GameObject (camRootNode.getName ());
		if (camGo == null) {		
			Debug.LogWarning("ELDELIA - GUIRenderFacade::CreateCamera - a new Game object for camera was not created investigate in code. Camera:" + camRootNode.getName ());
			return false;
		}

		Camera newCamera = camGo.AddComponent<Camera> ();
		if (newCamera == null) {
			Debug.LogWarning("ELDELIA - GUIRenderFacade::CreateCamera - a new camera was not created investigate in code. Camera:" + camRootNode.getName ());
			GameObject.Destroy(camGo);

			return false;	// don't read any other information, there was an error creating the camera.
		}

		// initialise the camera defaults
		newCamera.orthographic = true;
		newCamera.orthographicSize = Facades<GUILayoutFacade>.Instance.ScreenHeight * 0.5f;
		// Every GUI camera starts from the shared start depth; a node's own depth is added on top,
		// so a start of 10 and node depth 2 give 12.
		newCamera.depth = _guiCamStartDepth;
		newCamera.clearFlags = CameraClearFlags.Depth;
		newCamera.nearClipPlane = 0;
		newCamera.farClipPlane = 1;

		// The culling mask and layer both use the GUI layer, so these cameras draw only GUI
		// objects.
		newCamera.cullingMask = 1 << LayerMask.NameToLayer ("GUI");
		
		newCamera.rect = new Rect (0.0f, 0.0f, 1.0f, 1.0f);
		newCamera.backgroundColor = Color.clear;
		newCamera.transform.position = new Vector3(0, 0, 0);
		
		// The camera sits at z = -1 with near 0 and far 1, so by default it sees objects from z =
		// -1 to z = 0.
		camGo.transform.position = new Vector3 (0, 0, -1);
		camGo.layer = LayerMask.NameToLayer("GUI");
		
		camGo.AddComponent ("DontDestroyOnLoad");
		camGo.AddComponent<GUILayer>();

		// if the neurons values exist then reapply these values to overwrite the defaults
		Neuron valueNode = camRootNode.tryGetChild("depth");
		if (valueNode != null)
			newCamera.depth += (byte)valueNode.getValue().getNumber();

		valueNode = camRootNode.tryGetChild("farClipPlane");
		if (valueNode != null)
			newCamera.farClipPlane = valueNode.getValue().getNumber();

		Neuron enabledNode = camRootNode.tryGetChild(ENABLED_STRING);
		// A camera is enabled unless an enabled node exists and is false.
		newCamera.enabled = enabledNode == null || enabledNode.Boolean;

		Debug.Log ("Created camera '" + camGo.name + "', enabled = " + newCamera.enabled);

		// Dictionary.Add throws when the name is already present, so every camera node name must
		// be unique.
		_cameras.Add (camRootNode.getName (), camGo);

		return true;
	}
	
	#endregion
}
