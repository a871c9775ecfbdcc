using System.Xml.Linq;

namespace DeepThought
{
	/// <summary>
	/// What a neuron is built from: its type, name, value, markup and one creation parameter.
	/// </summary>
	public class CreationParameters
	{
		public object param;
		public string type;
		public string name;
		public string value;
		public XElement markup;

		public CreationParameters(string type, string name, string value)
		{
			this.type = type;
			this.name = name;
			this.value = value;
		}
	}
}
