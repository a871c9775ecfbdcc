using System.Globalization;

namespace DeepThought
{
	/// <summary>
	/// The value of a neuron: text, read as a number, a whole number or a flag.
	/// </summary>
	public class NeuronValue
	{
		public NeuronValue(string text)
		{
			Text = text ?? "";
		}

		public string Text { get; set; }

		public float Number
		{
			get
			{
				float number;
				return float.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0f;
			}
		}

		public float getNumber()
		{
			return Number;
		}

		public int Int
		{
			get { return (int)Number; }
		}

		public bool Boolean
		{
			get { return Text == "true" || Text == "True" || Text == "1"; }
		}
	}
}
