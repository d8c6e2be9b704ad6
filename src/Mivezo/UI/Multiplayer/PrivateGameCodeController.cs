/*
 * Controls the private game code popup. It switches between the code entry panel and the
 * instructions panel, and hides the popup on close. Handlers are bound on enable and unbound on
 * disable.
 */
using CytaVan.UI;

namespace Mivezo.UI.Multiplayer
{
	public class PrivateGameCodeController : UIController<PrivateGameCodeView>
	{
		protected override void _OnEnable()
		{
			this.View.OnCloseEvent += this.OnClose;
			this.View.OnInstructionEvent += this.OnInstruction;
		}

		protected override void _OnDisable()
		{
			this.View.OnCloseEvent -= this.OnClose;
			this.View.OnInstructionEvent -= this.OnInstruction;
		}

		/// <summary>
		/// Whichever panel is active is hidden and the other is shown. If neither is active, the
		/// code entry panel is shown.
		/// </summary>
		private void OnInstruction()
		{
			if (this.View.EnterCode.activeSelf)
			{
				this.View.EnterCode.SetActive(false);
				this.View.InstructionCode.SetActive(true);
			}
			else
			{
				this.View.InstructionCode.SetActive(false);
				this.View.EnterCode.SetActive(true);
			}
		}

		private void OnClose()
		{
			this.gameObject.SetActive(false);
		}
	}
}
