using System.Xml.Linq;
using UnityEngine;
using DeepThought;

/// <summary>
/// Hosts the DeepThought tree: registers the neuron types, builds the tree from
/// Resources/DeepThought, initialises it and ticks it every frame.
/// </summary>
public class DeepThoughtBehaviour : MonoBehaviour
{
	public const string DATA_PATH = "DeepThought/root";

	public static bool IsLoadFinished;

	private static DeepThoughtBehaviour s_instance;
	private Neuron _root;

	public static Neuron Root
	{
		get { return s_instance != null ? s_instance._root : null; }
	}

	void Awake()
	{
		// The tree outlives scene loads; a "Main" loaded again brings a second host, which leaves.
		if (s_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;
		IsLoadFinished = false;
		DontDestroyOnLoad(gameObject);

		RegisterTypes();
		XElement markup = LoadMarkup(DATA_PATH);
		CreationParameters parameters = new CreationParameters(markup.Name.LocalName, "root", "");
		parameters.markup = markup;
		_root = new Neuron(null, parameters);
		_root.onMessage(Neuron.CreateMessage(Neuron.INITIALISE_STRING), null);
	}

	void Start()
	{
		if (s_instance != this)
		{
			return;
		}
		IsLoadFinished = true;
		Button.InitAll();
	}

	void Update()
	{
		if (s_instance != this)
		{
			return;
		}
		_root.onMessage(Neuron.CreateMessage(Neuron.TICK_STRING), null);
	}

	private static void RegisterTypes()
	{
		Neuron.StaticInitialise();
		BuildNumberWeb.StaticInitialise();
		GUIRenderFacade.StaticInitialise();
		GUILayoutFacade.StaticInitialise();
		Windows.AchievementNode.StaticInitialise();
		NeuronFactoryStore.add<GUIRenderFacade>("GUIRenderFacade");
		NeuronFactoryStore.add<LevelDataFacade>("LevelDataFacade");
		NeuronFactoryStore.add<PlayerDataFacade>("PlayerDataFacade");
		NeuronFactoryStore.add<NinjagoUserAccountFacade>("NinjagoUserAccountFacade");
		NeuronFactoryStore.add<TrackingFacade>("TrackingFacade");
		NeuronFactoryStore.add<GUILayoutFacade>("GUILayoutFacade");
		NeuronFactoryStore.add<LocalisationFacade>("LocalisationFacade");
		NeuronFactoryStore.add<GUIVector2>("vector2");
		NeuronFactoryStore.add<AudioFacade>("AudioFacade");
		NeuronFactoryStore.add<FlowFacade>("FlowFacade");
		NeuronFactoryStore.add<GameScreen>("GameScreen");
	}

	/// <summary>
	/// Reads a data file; an element with a src attribute stands for the root element of the data
	/// file it names.
	/// </summary>
	private static XElement LoadMarkup(string path)
	{
		TextAsset data = Resources.Load(path) as TextAsset;
		XElement markup = XElement.Parse(data.text);
		foreach (XElement include in new System.Collections.Generic.List<XElement>(markup.Descendants()))
		{
			XAttribute src = include.Attribute("src");
			if (src != null)
			{
				include.ReplaceWith(LoadMarkup(src.Value));
			}
		}
		return markup;
	}
}
