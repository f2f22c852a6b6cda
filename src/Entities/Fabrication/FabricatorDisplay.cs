/*
 * Mirrors one Fabricator on screen through three canvas groups that fade in and out: the
 * ingredient icons, a ready panel and a progress bar. It listens to the fabricator's ingredient,
 * state and progress signals only while enabled. The ingredient signal drives the icons and the
 * ready panel, and the state signal switches to the progress bar during fabrication.
 */
using System.Collections.Generic;
using Entities.ItemSystem;
using Entities.UI.Components;
using Fragment.Core.Signals;
using UnityEngine;
using DG.Tweening;
using Scripts;

namespace Entities.Fabrication
{
    public class FabricatorDisplay : MonoBehaviour
    {
        [SerializeField] private Fabricator           _LinkedFabricator;
        [SerializeField] private CanvasGroup          _IngredientCanvasGroup;
        [SerializeField] private IngredientsDisplay   _IngredientsDisplay;
        [SerializeField] private CanvasGroup          _ProgressCanvasGroup;
        [SerializeField] private CanvasGroup          _ReadyCanvasGroup;
        [SerializeField] private GameObject           _CorrectRecipe;
        [SerializeField] private GameObject           IncorrectRecipe;
        [SerializeField] private ProgressBarController _ProgressBar;
        [SerializeField] private Color                _FabricationColor;

        private void OnEnable()
        {
            // Fades all three groups out before subscribing, so the view starts empty until the
            // next signal arrives.
            Hide();

            _LinkedFabricator.IngredientsChanged.AddListener(OnFabricatorIngredientsChanged);
            _LinkedFabricator.FabricatorStateChanged.AddListener(OnFabricatorStateChanged);
            _LinkedFabricator.FabricationProgressChanged.AddListener(OnFabricationProgressChanged);
        }

        private void OnDisable()
        {
            _LinkedFabricator.IngredientsChanged.RemoveListener(OnFabricatorIngredientsChanged);
            _LinkedFabricator.FabricatorStateChanged.RemoveListener(OnFabricatorStateChanged);
            _LinkedFabricator.FabricationProgressChanged.RemoveListener(OnFabricationProgressChanged);
        }

        private void OnFabricatorStateChanged(FabricatorState newState)
        {
            // Any state other than Fabricating fades the bar out. Leaving Fabricating does not
            // bring the ingredients or ready panel back; that waits for the next ingredient
            // signal.
            ShowProgressBar(newState == FabricatorState.Fabricating);

            if (newState == FabricatorState.Fabricating)
            {
                ShowIngredients(false);
                ShowReady(false);
            }
        }

        private void Hide()
        {
            ShowProgressBar(false);
            ShowIngredients(false);
            ShowReady(false);
        }

        private void SetCanvasGroupAlpha(CanvasGroup group, float alpha)
        {
            // DOFade tweens the alpha over UI_TWEEN_DURATION with an OutCubic ease instead of
            // setting it at once, so a hidden group stays partly visible briefly.
            group.DOFade(alpha, DefaultTweening.UI_TWEEN_DURATION).SetEase(Ease.OutCubic);
        }

        private void ShowProgressBar(bool show)
        {
            // The bar color is applied again on every show or hide.
            _ProgressBar.SetColor(_FabricationColor);
            SetCanvasGroupAlpha(_ProgressCanvasGroup, show ? 1f : 0f);
        }

        private void ShowIngredients(bool show)
        {
            SetCanvasGroupAlpha(_IngredientCanvasGroup, show ? 1f : 0f);
        }

        private void ShowReady(bool show)
        {
            SetCanvasGroupAlpha(_ReadyCanvasGroup, show ? 1f : 0f);
        }

        private void OnFabricationProgressChanged(float progress)
        {
            _ProgressBar.SetFillAmount(progress);
        }

        private void OnFabricatorIngredientsChanged(IReadOnlyCollection<MaterialDefinition> ingredients, bool isReady,
                                                    bool isFull)
        {
            ShowIngredients(ingredients.Count != 0);
            _IngredientsDisplay.Display(ingredients);
            // The panel shows for a matching recipe or a full list, and the two objects below tell
            // which. For example, three items that match nothing give isReady false and isFull
            // true, so IncorrectRecipe shows. When neither is true, both objects keep their last
            // state under the hidden panel.
            ShowReady(isReady || isFull);

            if (isReady)
            {
                _CorrectRecipe.SetActive(true);
                IncorrectRecipe.SetActive(false);
            }
            else if (isFull)
            {
                _CorrectRecipe.SetActive(false);
                IncorrectRecipe.SetActive(true);
            }
        }
    }
}
