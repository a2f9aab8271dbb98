/*
 * Gives the renderer, or failing that the particle system's renderer, its own copy of the material
 * with the render queue set to renderQueue + 100.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Render Queue/Apply Render Queue")]
public class SetRenderQueue : MonoBehaviour
{
	private Material mMat;
	public int renderQueue = 3000;
	void Start()
	{
		Renderer r = renderer;
		if (r == null)
		{
			ParticleSystem ps = GetComponent<ParticleSystem>();
			if (ps != null)
			{
				r = ps.renderer;
			}
		}
		if (r != null)
		{
			mMat = new Material(r.sharedMaterial);
			// With the default of 3000 this gives 3100. Only the private copy changes, so other
			// renderers sharing the material keep their queue.
			mMat.renderQueue = renderQueue + 100;
			r.material = mMat;
		}
	}
	void OnDestroy()
	{
		if (mMat != null) Destroy(mMat);
	}
}
