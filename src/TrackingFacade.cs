using DeepThought;

/// <summary>Facade that records tracking metrics.</summary>
public class TrackingFacade : Neuron
{
	public TrackingFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public void setMetricData(string key, string value)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public void LogCustomMetric(string metric)
	{
		throw new System.NotImplementedException("DeepThought core");
	}
}
