/*
 * Modal message box with a text body, a positive button and an optional negative button, created
 * through ShowMessage from the prefab held by ControlsPrefabs. ShowMessage sets the text, actions
 * and custom captions, then moves focus to one button. The Jump_C and Start keys confirm: they run
 * the negative action when one is set, otherwise the positive one. Holding Up or Down scrolls the
 * text. Actions and Close are gated by InputDelay, counted from the moment Start runs, so a press
 * that comes too early neither runs an action nor closes the box.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Extensions;
using Assets.BelnoFen.Scripts.Input;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public class AtomicMessagebox : MonoBehaviour
    {
        /// <summary>
        /// Amount passed to ScrollRect.Scroll on each frame an arrow key is held: +8 for Up, -8 for
        /// Down.
        /// </summary>
        private const float DefaultScrollOffset = 8f;

        public Scrollbar ControlScrollbar;

        public ScrollRect ControlScrollRect;

        public Button NegativeButtonControl;

        public Button PositiveButtonControl;

        public Text TextControl;

        private Action negativeButtonAction;

        private string negativeButtonCustomText;

        private string positiveButtonCustomText;

        private float showedTime;

        /// <summary>
        /// Seconds after Start during which actions and Close are ignored; it stays 0 unless set,
        /// so the box can close at once.
        /// </summary>
        private float inputDelay;

        public float InputDelay
        {
            get { return this.inputDelay; }
            set { this.inputDelay = value; }
        }

        public Action NegativeButtonAction
        {
            get { return this.negativeButtonAction; }
            set
            {
                this.negativeButtonAction = value;
                // A null action hides the negative button, and it also makes the confirm keys run
                // the positive action instead.
                this.NegativeButtonControl.gameObject.SetActive(value != null);
            }
        }

        public string NegativeButtonCustomText
        {
            get { return this.negativeButtonCustomText; }
            set
            {
                this.negativeButtonCustomText = value;
                // Null leaves the localized caption as it is; a custom caption turns the localizer
                // off so it cannot overwrite the text.
                if (this.negativeButtonCustomText != null)
                {
                    // Продолжаем пользоваться компонентом локализации, но только без его предварительного применения
                    this.NegativeButtonControl.GetComponentInChildren<Localization.AtomicLocalizeText>()
                        .enabled = false;
                    this.NegativeButtonControl.GetComponentInChildren<Text>()
                        .text = this.negativeButtonCustomText;
                }
            }
        }

        /// <summary>
        /// Unlike the negative action, setting this never hides or shows the positive button.
        /// </summary>
        public Action PositiveButtonAction { get; set; }

        public string PositiveButtonCustomText
        {
            get { return this.positiveButtonCustomText; }
            set
            {
                this.positiveButtonCustomText = value;
                if (this.positiveButtonCustomText != null)
                {
                    // Продолжаем пользоваться компонентом локализации, но только без его предварительного применения
                    this.PositiveButtonControl.GetComponentInChildren<
                        Localization.AtomicLocalizeText>()
                        .enabled = false;
                    this.PositiveButtonControl.GetComponentInChildren<Text>()
                        .text = this.positiveButtonCustomText;
                }
            }
        }

        public string Text
        {
            get { return this.TextControl.text; }
            set { this.TextControl.text = value; }
        }

        public static AtomicMessagebox ShowMessage(
            string text,
            Action positiveButtonAction = null,
            Action negativeButtonAction = null,
            string positiveButtonCustomText = null,
            string negativeButtonCustomText = null,
            bool isFocusOnPositiveButton = true)
        {
            AtomicMessagebox result =
                UnityEngine.Object.Instantiate<AtomicMessagebox>(
                    SceneSingleton<ControlsPrefabs>.Instance.MessageboxPrefab);
            result.Text = text;
            result.PositiveButtonAction = positiveButtonAction;
            result.NegativeButtonAction = negativeButtonAction;
            // Captions are set after the actions, and BringToFront comes last because it reads
            // IsFocusOnPositiveButton and the buttons' active state.
            result.PositiveButtonCustomText = positiveButtonCustomText;
            result.NegativeButtonCustomText = negativeButtonCustomText;
            result.IsFocusOnPositiveButton = isFocusOnPositiveButton;

            result.BringToFront();

            return result;
        }

        public void Close()
        {
            // Before the delay has passed, the call does nothing and the box stays open.
            if (this.CanBeClosed())
            {
                Destroy(this.gameObject);
            }
        }

        public void DisableScrolling()
        {
            this.ControlScrollbar.gameObject.SetActive(false);
            this.ControlScrollRect.enabled = false;

            // Центрирование текста по центру
            var rectTransform = this.TextControl.rectTransform;
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
            rectTransform.anchorMin = new Vector2(0f, 0.5f);
            rectTransform.anchorMax = new Vector2(1f, 0.5f);
            rectTransform.anchoredPosition = Vector2.zero;
        }

        public void ExecuteNegativeAction()
        {
            // Example: with InputDelay 0.5 and Start at time 10, a press at 10.3 skips both the
            // action and Close, while a press at 10.5 runs the action and then destroys the box.
            if ((this.negativeButtonAction != null) && this.CanBeClosed())
            {
                this.negativeButtonAction.Invoke();
            }

            this.Close();
        }

        public void ExecutePositiveAction()
        {
            if ((this.PositiveButtonAction != null) && this.CanBeClosed())
            {
                this.PositiveButtonAction.Invoke();
            }

            this.Close();
        }

        private void BringToFront()
        {
            // The positive button gets focus only if it is active and enabled and the flag asks
            // for it; otherwise focus goes to the negative button.
            if (this.PositiveButtonControl.isActiveAndEnabled && this.IsFocusOnPositiveButton)
            {
                FocusManager.Focus(this.PositiveButtonControl);
            }
            else
            {
                FocusManager.Focus(this.NegativeButtonControl);
            }
        }

        public bool IsFocusOnPositiveButton { get; set; }

        private bool CanBeClosed()
        {
            return Time.time - this.showedTime >= this.inputDelay;
        }

        // Use this for initialization
        [UsedImplicitly]
        private void Start()
        {
            // The delay starts here, on the box's first frame, not at the moment ShowMessage
            // instantiates it.
            this.showedTime = Time.time;
        }

        // Update is called once per frame
        [UsedImplicitly]
        private void Update()
        {
            if (GameInput.IsGameKeyDown(GameKey.Jump_C)
                || GameInput.IsGameKeyDown(GameKey.Start))
            {
                // Example: a yes/no box closes through the negative action on confirm, and a
                // single-button box closes through the positive one.
                if (this.negativeButtonAction != null)
                {
                    this.ExecuteNegativeAction();
                }
                else
                {
                    this.ExecutePositiveAction();
                }
            }
            else if (GameInput.IsGameKeyHold(GameKey.Up))
            {
                this.ControlScrollRect.Scroll(DefaultScrollOffset);
            }
            else if (GameInput.IsGameKeyHold(GameKey.Down))
            {
                this.ControlScrollRect.Scroll(-DefaultScrollOffset);
            }
        }
    }
}
