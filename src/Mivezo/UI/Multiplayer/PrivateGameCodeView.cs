/*
 * Keypad view for entering a private game code. Digit buttons fill a fixed row of text cells from
 * left to right, clear erases the last digit, and a ready state appears once every cell is filled.
 * _textIndex is the cursor that all digit and clear handlers share. The start button joins the
 * cells' texts into one string and passes it through OnStartPrivateGameEvent.
 */
using CytaVan.UI;
using System;
using UnityEngine;

namespace Mivezo.UI.Multiplayer
{
	public class PrivateGameCodeView : PopupView
	{
		public event Action OnCloseEvent;

		public event Action OnInstructionEvent;

		public event Action<string> OnStartPrivateGameEvent;

		[SerializeField]
		private GameObject _enterCode;

		[SerializeField]
		private GameObject _instructionCode;

		[SerializeField]
		private GameObject _btnNotReady;

		[SerializeField]
		private GameObject _btnReady;

		[SerializeField]
		private tk2dSlicedSprite[] _readyLights;

		/// <summary>
		/// One cell per code digit, so the array length sets the code length.
		/// </summary>
		[SerializeField]
		private TextMesh[] _nameCells;

		/// <summary>
		/// Count of filled cells and index of the next cell to write. It stays between 0 and
		/// _nameCells.Length.
		/// </summary>
		private int _textIndex;

		public GameObject EnterCode
		{
			get
			{
				return this._enterCode;
			}
		}

		public GameObject InstructionCode
		{
			get
			{
				return this._instructionCode;
			}
		}

		protected override void OnStart() {
			this.gameObject.SetActive(false);
		}

		private void OnBtnCloseClick()
		{
			if (this.OnCloseEvent != null)
				OnCloseEvent();
		}

		private void OnBtnInstructionClick()
		{
			if (this.OnInstructionEvent != null)
				OnInstructionEvent();
		}

		/// <summary>
		/// Joins every cell's current text in order, filled or not, so the string is a complete
		/// code only once all cells have digits.
		/// </summary>
		private void OnBtnStartPrivateGameClick()
		{
			string text = string.Empty;
			for (int i = 0; i < this._nameCells.Length; i++)
				text += this._nameCells[i].text;
			if (this.OnStartPrivateGameEvent != null)
				OnStartPrivateGameEvent(text);
		}

		public override void Close()
		{
			if (this.OnCloseEvent != null)
				this.OnCloseEvent();
			this.OnCloseEvent = null;
		}

		/// <summary>
		/// Writes the digit at the cursor and advances it. When every cell is filled, the press
		/// writes nothing and only the ready check runs. The other digit handlers follow the same
		/// pattern. Example: with 4 cells and _textIndex 3, a press writes cell 3, the index
		/// becomes 4, and CheckReady turns the ready state on.
		/// </summary>
		private void OnBtn0Click()
		{
			if (this._textIndex < this._nameCells.Length)
				this._nameCells[this._textIndex++].text = "0";
			this.CheckReady();
		}

		private void OnBtn1Click()
		{
			if (this._textIndex < this._nameCells.Length)
				this._nameCells[this._textIndex++].text = "1";
			this.CheckReady();
		}

		private void OnBtn2Click()
		{
			if (this._textIndex < this._nameCells.Length)
				this._nameCells[this._textIndex++].text = "2";
			this.CheckReady();
		}

		private void OnBtn3Click()
		{
			if (this._textIndex < this._nameCells.Length)
				this._nameCells[this._textIndex++].text = "3";
			this.CheckReady();
		}

		private void OnBtn4Click()
		{
			if (this._textIndex < this._nameCells.Length)
				this._nameCells[this._textIndex++].text = "4";
			this.CheckReady();
		}

		private void OnBtn5Click()
		{
			if (this._textIndex < this._nameCells.Length)
				this._nameCells[this._textIndex++].text = "5";
			this.CheckReady();
		}

		private void OnBtn6Click()
		{
			if (this._textIndex < this._nameCells.Length)
				this._nameCells[this._textIndex++].text = "6";
			this.CheckReady();
		}

		private void OnBtn7Click()
		{
			if (this._textIndex < this._nameCells.Length)
				this._nameCells[this._textIndex++].text = "7";
			this.CheckReady();
		}

		private void OnBtn8Click()
		{
			if (this._textIndex < this._nameCells.Length)
				this._nameCells[this._textIndex++].text = "8";
			this.CheckReady();
		}

		private void OnBtn9Click()
		{
			if (this._textIndex < this._nameCells.Length)
				this._nameCells[this._textIndex++].text = "9";
			this.CheckReady();
		}

		/// <summary>
		/// Moves the cursor back and resets that cell to "_". At index 0 no cell changes. The ready
		/// state is always switched off, because a cell is now empty or the row was already empty.
		/// </summary>
		private void OnBtnClearClick()
		{
			if (this._textIndex > 0)
				this._nameCells[--this._textIndex].text = "_";
			this._btnReady.SetActive(false);
			for (int i = 0; i < this._readyLights.Length; i++)
				this._readyLights[i].gameObject.SetActive(false);
			this._btnNotReady.SetActive(true);
		}

		/// <summary>
		/// Only switches the ready state on. Switching it off is left to OnBtnClearClick, the one
		/// handler that moves the cursor back.
		/// </summary>
		private void CheckReady()
		{
			if (this._textIndex == this._nameCells.Length)
			{
				this._btnReady.SetActive(true);
				for (int i = 0; i < this._readyLights.Length; i++)
					this._readyLights[i].gameObject.SetActive(true);
				this._btnNotReady.SetActive(false);
			}
		}

		private void OnBtnRndClick()
		{
		}
	}
}
