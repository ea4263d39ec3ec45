/*
 * Keeps the layout of NGUI anchor, stretch, grid and table components on the same object current
 * when a bound data property changes. Bind finds the property for Path in its data context and
 * subscribes OnChange, and Unbind removes that handler. On a change an active object waits several
 * frames in a coroutine before updating, while an inactive one, which cannot run coroutines,
 * updates at once.
 */
using EZData;
using System.Collections;
using UnityEngine;

namespace Assets.ExternalPackages.NData.NGUI.NData.Advanced
{
	[AddComponentMenu("NGUI/NData/Advanced/AlignUpdaterBinding")]
	public class NguiAlignUpdaterBinding : NguiBinding
	{
		UIAnchor anchor;
		UIStretch stretch;
		UIGrid grid;
		UITable table;
		UINewTable newTable;
		
		/// <summary>
		/// Kept so Unbind can detach the handler; stays null if no context or property was found.
		/// </summary>
		Property property;

		void Awake()
		{
			anchor = GetComponent<UIAnchor>();
			stretch = GetComponent<UIStretch>();
			grid = GetComponent<UIGrid>();
			table = GetComponent<UITable>();
			newTable = GetComponent<UINewTable>();
		}

		protected override void Bind()
		{
			base.Bind();

			NguiDataContext context = GetContext(Path);
			if (context == null)
			{
				Debug.LogWarning("NguiAlignUpdaterBinding.Bind - context is null " + NguiUtils.GetPathDepth(Path));

				return;
			}
			
			property = context.FindProperty(Path, this);
			if (property != null)
				property.OnChange += OnChange;
		}
		
		protected override void Unbind()
		{
			base.Unbind();

			if (property == null)
				return;
			
			property.OnChange -= OnChange;
			property = null;
		}

		protected override void OnChange()
		{
			base.OnChange();
			
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(UpdateComponentsCoroutine());
			}
			else
			{
				UpdateComponents();
			}
		}

		IEnumerator UpdateComponentsCoroutine()
		{
			// Takes a couple of frames for the sizes to properly update in certain cases, like label 	

			yield return 0;
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			
			UpdateComponents();
		}

		void UpdateComponents()
		{
			// Each component is enabled before its update call, so even a disabled one gets its
			// layout applied.
			if (anchor != null)
			{
				anchor.enabled = true;
				anchor.Update();
			}
			
			if (stretch != null)
			{
				stretch.enabled = true;
				stretch.Update();
			}			

			if (grid != null)
			{
				grid.enabled = true;
				grid.Reposition();
			}

			if (table != null)
			{
				table.enabled = true;
				table.Reposition();
			}
			
			if (newTable != null)
			{
				newTable.enabled = true;
				newTable.Reposition();
			}
		}
		
		void Update()
		{
			UpdateComponents();
		}

	}
}
