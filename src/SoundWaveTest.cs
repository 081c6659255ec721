/*
 * Keeps three colored channels of 1024-sample history for plotting between YMin and YMax. Feed
 * shifts every stored sample one slot older and puts the newest at index 0.
 */
using UnityEngine;

public class Channel
{
    public bool isActive = false;
	public float[] _data = new float[Graph.MAX_HISTORY];
    public Color _color = Color.white;

	public Channel(Color color)
	{
		_color = color;
	}

	public void Feed( float val )
	{
		// The oldest value, at index 1023, is dropped on each call.
		for (int i=Graph.MAX_HISTORY-1; i >= 1; --i)
		{
		    _data[i] = _data[i-1];
		}

		_data[0] = val; 
	}
}

public class Graph
{
	public const int MAX_HISTORY = 1024;
	public const int MAX_CHANNELS = 3;

	public static float YMin = -1f, YMax = 1f;

	public static Channel[] channel = new Channel[MAX_CHANNELS];

	static Graph()
	{
		channel[0] = new Channel( Color.red );
		channel[1] = new Channel( Color.green );
		channel[2] = new Channel( Color.blue );
	}
}
