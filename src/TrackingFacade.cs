using UnityEngine;
using DeepThought;

/// <summary>
/// Plain stand-in for the analytics service: it keeps the metric data by key and prints each
/// metric with that data through Debug.Log instead of sending it anywhere.
/// </summary>
public class TrackingFacade : Neuron
{
	public TrackingFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
	}

	public override void onMessage(Neuron messageItem, Neuron resultItem)
	{
		if (messageItem.getName() == INITIALISE_STRING)
		{
			Facades<TrackingFacade>.Register(this);
		}
		base.onMessage(messageItem, resultItem);
	}

	public void setMetricData(string key, string value)
	{
		Neuron data = tryGetChild(key) ?? addChild(key, key, "");
		data.Text = value;
		Debug.Log("Metric data " + key + "=" + value);
	}

	public void LogCustomMetric(string metric)
	{
		string data = "";
		foreach (Neuron item in Children)
		{
			data += " " + item.getName() + "=" + item.Text;
		}
		Debug.Log("Metric " + metric + data);
	}
}
