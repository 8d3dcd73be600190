/*
 * Writes each string a stream emits into a UI Text. The stream must be set before Start; otherwise
 * only the object's name is logged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class StringView : MonoBehaviour
{
	public Text text;
	public IObservable<string> stream;

	void Start()
	{
		if (null == text)
		{
			text = GetComponent<Text>();
		}

		if (stream != null)
			stream.SubscribeToText(text);
		else
			print("stream null string view: "+ gameObject.name);
	}
}
