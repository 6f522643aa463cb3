// Another version's code, moved here unchanged: it uses members that exist nowhere in this game,
// so the build leaves this file out (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

public partial class MotherBrain_Ground : MonoBehaviour
{
	internal sealed partial class al : GenericGenerator<WaitForSeconds>
	{
		internal sealed partial class am : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			/// <summary>
			/// Resumes the sequence by _state: 1 means it has finished, 2 and 3 resume after the
			/// first and second 0.05 s waits, and any other value starts it from the dialog setup.
			/// </summary>
			public override bool MoveNext()
			{
				if (_state == 1)
				{
					return false;
				}
				// First pass only: shows the chosen response's speech in the bottom panel, moves
				// the camera to center mode and hides all three bubbles so they can be revealed
				// one at a time.
				if (_state != 2 && _state != 3)
				{
					fy.shrinkTopSpeech = true;
					fy.showBottomSpeech = true;
					fw = fy.DB.dialog.dialog[fy.playerTarget.myDialog].exchanges[fy.playerTarget.currentExchange].responses[fx].speech;
					fw = fy.extractSpecialCharacters(fw);
					fy.printDialog(fw, false);
					fy.bottomSpeechArrowRend.enabled = false;
					fy.forceCameraCenterOnTarget = false;
					fy.forceCameraCenter = true;
					fy.thoughtBubbleRend[0].enabled = false;
					fy.thoughtBubbleRend[1].enabled = false;
					fy.thoughtBubbleRend[2].enabled = false;
					fy.showThoughtBubbles = true;
					// showThoughtBubbles is set just above, so this branch runs on the first pass;
					// the later passes check it again, so clearing it during a wait keeps the
					// remaining bubbles hidden.
					if (fy.showThoughtBubbles)
					{
						fy.thoughtBubbleRend[0].enabled = true;
						fy.thoughtBubble[0].localScale = new Vector3(fy.baseBubbleSize * 1.8f, fy.baseBubbleSize * 1.8f, fy.baseBubbleSize * 1.8f);
						return Yield(2, new WaitForSeconds(0.05f));
					}
				}
				if (_state != 3)
				{
					if (fy.showThoughtBubbles)
					{
						fy.thoughtBubbleRend[1].enabled = true;
						fy.thoughtBubble[1].localScale = new Vector3(fy.baseBubbleSize * 1.8f, fy.baseBubbleSize * 1.8f, fy.baseBubbleSize * 1.8f);
						return Yield(3, new WaitForSeconds(0.05f));
					}
				}
				if (fy.showThoughtBubbles)
				{
					fy.thoughtBubbleRend[2].enabled = true;
					fy.thoughtBubble[2].localScale = new Vector3(fy.baseBubbleSize * 1.8f, fy.baseBubbleSize * 1.8f, fy.baseBubbleSize * 1.8f);
				}
				// Marks the sequence finished, so any further MoveNext call returns false at once.
				YieldDefault(1);
				return false;
			}
		}
	}

}
