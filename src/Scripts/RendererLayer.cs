/*
 * At start, applies the configured sorting layer name and order to the assigned renderer, falling
 * back to the object's particle system renderer; with neither, nothing changes.
 */
using UnityEngine;

public class RendererLayer : MonoBehaviour 
{
	public Renderer _renderer;
	public string sortingLayerName;
	public int sortingOrder;

	// Use this for initialization
	void Start ()
	{
		if(_renderer == null)
		{
			ParticleSystem par = GetComponent<ParticleSystem>();
			if(par != null)
			{
				_renderer = par.renderer;
			}
			else
			{
				return;
			}
		}

		_renderer.sortingLayerName = sortingLayerName;
		_renderer.sortingOrder = sortingOrder;
	}
}
