/*
 * Serializable shapes for life-bar colors: each state pairs a life threshold, vida, with an RGB
 * color whose channels run 0–255, as LifeView reads them.
 */
using UnityEngine;

public class LifeData
{
    [System.Serializable]
    public class ColorData {
        public int r;
        public int g;
        public int b;
    }
    [System.Serializable]
    public class StateData
	{
        public int vida;
        public ColorData cor;
    }
    [System.Serializable]
    public class StatesData
    {
        public StateData[] estados;
    }
}
