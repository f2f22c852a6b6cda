/*
 * Shows the blueprints object while the Blueprints input action is held and hides it on release.
 * The started and canceled callbacks share one handler, added through the InputManager service in
 * OnEnable and removed in OnDisable. Input therefore only drives the object while this component
 * is enabled.
 */
using Entities.Input;
using Fragment.Core;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Entities.Blueprints
{
    public class BlueprintViewController : MonoBehaviour
    {
        [SerializeField] private GameObject _Blueprints;
        
        private void OnEnable()
        {
            Kernel.WhenService<InputManager>().Then(manager =>
            {
                manager.Controls.Player.Blueprints.started  += OnBlueprintsPressed;
                manager.Controls.Player.Blueprints.canceled += OnBlueprintsPressed;
            });
        }

        private void OnDisable()
        {
            Kernel.WhenService<InputManager>().Then(manager =>
            {
                manager.Controls.Player.Blueprints.started  -= OnBlueprintsPressed;
                manager.Controls.Player.Blueprints.canceled -= OnBlueprintsPressed;
            });
        }

        private void OnBlueprintsPressed(InputAction.CallbackContext ctx)
        {
            if (ctx.started)
            {
                _Blueprints.SetActive(true);
            }
            else if (ctx.canceled)
            {
                _Blueprints.SetActive(false);
            }
        }
    }
}
