/*
 * Makes this object follow a target's position in LateUpdate, keeping the offset measured at
 * Start. The move can be smoothed, locked axes hold this object's own coordinate, and the target's
 * rotation can be applied on top of the starting rotation. isShadow hides the object by shrinking
 * its scale to zero at Start and whenever the target is missing.
 */
using UnityEngine;

public class Segui : MonoBehaviour
{
	public Transform target;

    [Tooltip("0 = istantaneo late update ; > 0 = smusso (lerp)")]
    public float velocitaFollow;

    [Tooltip("Disattiva il renderer")]
    public bool isShadow;

    [System.Serializable]
	public class AssiBloccate
	{
		public bool x;
		public bool y;
		public bool z;

		public bool IsSomethingBlocked()
		{
			//True se almeno un'asse viene bloccato
			return x || y || z;
		}
	}

	[Tooltip("Blocca l'asse dal seguire il trasform target")]
	public AssiBloccate bloccaAssi;

    [Space, Tooltip("Copia la rotazione dell'oggetto seguito ogni frame")]
	public bool copiaRotazione;

	private Quaternion rotazioneIniziale;

	private Vector3 localOffset;
	private Vector3 offset;

	private bool rendererDisattivato = false;

	private Transform myTrans;

	private void Start()
	{
		myTrans = transform;

		// If target is assigned only after Start, the offsets stay zero and the object sits on the
		// target.
		if (target != null)
		{
			if (copiaRotazione)
			{
				// The starting rotation is captured only when copiaRotazione is already on at
				// Start.
				rotazioneIniziale = myTrans.rotation;
			}

			localOffset = myTrans.position - target.position;
			offset = myTrans.position - target.position;
			
			if (isShadow)
				SetRendererAttivo(false);
		}
	}

	private void LateUpdate()
	{
		if(target != null)
		{
			Vector3 pos;

			if (bloccaAssi.IsSomethingBlocked())
			{
				// With all three axes locked the object stays where it is.
				pos = myTrans.position;

				// Each locked axis keeps this object's current coordinate, and each free axis gets
				// the target's coordinate plus the offset. For example, offset (0,2,-5), target at
				// (10,0,0) and Y locked with own y 3 give (10,3,-5).
				if (bloccaAssi.x && !bloccaAssi.y && !bloccaAssi.z)
				{
					pos = new Vector3(myTrans.position.x, localOffset.y + target.position.y, localOffset.z  + target.position.z);
				}
				else
				if (bloccaAssi.y && !bloccaAssi.x && !bloccaAssi.z)
				{
					pos = new Vector3(localOffset.x + target.position.x, myTrans.position.y, localOffset.z + target.position.z);
				}
				else
				if (bloccaAssi.z && !bloccaAssi.x && !bloccaAssi.y)
				{
					pos = new Vector3(localOffset.x + target.position.x, localOffset.y + target.position.y, myTrans.position.z);
				}
				else
				if (!bloccaAssi.x && bloccaAssi.y && bloccaAssi.z)
				{
					pos = new Vector3(localOffset.x + target.position.x, myTrans.position.y, myTrans.position.z);
				}
				else
				if (bloccaAssi.x && !bloccaAssi.y && bloccaAssi.z)
				{
					pos = new Vector3(myTrans.position.x, localOffset.y + target.position.y, myTrans.position.z);
				}
				else
				if (bloccaAssi.x && bloccaAssi.y && !bloccaAssi.z)
				{
					pos = new Vector3(myTrans.position.x, myTrans.position.y, localOffset.z + target.position.z);
				}
			}
			else
			{
				pos = localOffset + target.position;
            }

            Posiziona(pos);

            if (copiaRotazione)
			{
				// Applies the target's rotation on top of the rotation this object had at Start.
				myTrans.rotation = target.rotation * rotazioneIniziale;
			}
		}
		else
		{
			if (isShadow)
				SetRendererAttivo(false);
		}
	}

	private void Posiziona(Vector3 posizione)
	{
		if (velocitaFollow > 0.0f)
        {
            // The lerp factor depends on frame time: velocitaFollow 5 at 60 fps moves about 8% of
            // the remaining distance per frame, and a factor of 1 or more snaps because Lerp
            // clamps.
            myTrans.position = Vector3.Lerp(myTrans.position, posizione, Time.deltaTime * velocitaFollow);
		}
        else
        {
			myTrans.position = posizione;
        }
	}

    private void SetRendererAttivo(bool val)
	{
		rendererDisattivato = !val;

		// Hiding works through scale rather than the Renderer: false sets zero scale and true
		// restores (1,1,1).
		if (val) myTrans.localScale = Vector3.one;
		else myTrans.localScale = Vector3.zero;
	}
}
