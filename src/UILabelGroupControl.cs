/*
 * Mirrors one text value into every child UILabel found in Awake. When mMaxLine is nonzero, the
 * first label resizes freely while the text is shorter than mMaxLine characters, and shrinks its
 * content otherwise.
 */
using UnityEngine;
[ExecuteInEditMode]
public class UILabelGroupControl : MonoBehaviour
{
	[HideInInspector][SerializeField]
	private string mText = string.Empty;
	
	public string text
	{
		get
		{
			return mText;
		}
		set
		{
			mText = value;
			// Before Awake the labels are not cached yet, so the value is only stored.
			if(labels != null)
			{
				for(int i = 0; i < labels.Length; ++i)
				{
					labels[i].text = mText;
					if(i == 0 && mMaxLine != 0)
					{
						if(mText.Length < mMaxLine)
						{
							labels[i].overflowMethod = UILabel.Overflow.ResizeFreely;
						}
						else
						{
							labels[i].overflowMethod = UILabel.Overflow.ShrinkContent;
						}
					}
				}
			}
		}
	}
	private UILabel[] labels;

	[SerializeField]
	[HideInInspector]
	public int mMaxLine;

    private void Awake()
    {
		labels = GetComponentsInChildren<UILabel>();
	}
}
