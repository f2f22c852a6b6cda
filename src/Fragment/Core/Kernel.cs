using System;
using System.Collections.Generic;
using Fragment.Core.Promises;
using Fragment.Core.Services;
using JetBrains.Annotations;
using UnityEngine;

namespace Fragment.Core
{
    /// <summary>
    /// Root class of the project
    /// </summary>
    public class Kernel : MonoBehaviour
    {
        [SerializeField] private CanvasGroup _Backdrop;

        private readonly Dictionary<Type, object>          _services = new Dictionary<Type, object>();
        /// <summary>
        /// Pending waiters, at most one caster per service type, removed once that type registers.
        /// </summary>
        private readonly Dictionary<Type, PromiseCaster> _promises = new Dictionary<Type, PromiseCaster>();
        
        private static Kernel _instance;

        #region Services

        /// <summary>
        /// Goes through Instance, so reading it before the kernel exists logs an error.
        /// </summary>
        public static CanvasGroup Backdrop => Instance._Backdrop;
        
        /// <summary>
        /// In play mode, logs an error and returns null until the kernel has awoken; in edit mode
        /// it just returns null.
        /// </summary>
        public static Kernel Instance
        {
            get
            {
                if (_instance == null && Application.isPlaying)
                {
                    Debug.LogError("Kernel not initialized!");
                    return null;
                }
                return _instance;
            }
        }
        public static bool HasInstance => _instance != null;
        #endregion

        private void Awake()
        {
            // Set during Instantiate in Bootstrap; HasInstance and every static accessor depend on
            // it.
            _instance = this;
        }

        #region Services 

        /// <summary>
        /// Registers a service implementing IGameService interface within the application
        /// </summary>
        /// <param name="service">Object registered as service</param>
        /// <typeparam name="T">Service interface type</typeparam>
        public static void RegisterService<T>(T service) where T : class, IService
        {
            if (service is null)
                throw new Exception("Cannot register null service " + typeof(T).Name);
            
            // Uses _instance directly, so calling this before the kernel has awoken throws a
            // NullReferenceException instead of logging.
            _instance.RegisterGameService<T>(service);
        }
        
        private void RegisterGameService<T>(object service) where T : class, IService
        {
            Type type = typeof(T);
            // Dictionary.Add throws if T is already registered, so unregister before replacing.
            _services.Add(type, service);
            
            Debug.Log("Service " + type.Name + " registered");
            // Waiters are resolved only after the service is stored, so their callbacks can
            // already look it up.
            DispatchPromise(type, service);
        }

        public static bool UnregisterService<T>(T service) where T : class, IService
        {
            return _instance.UnregisterGameService<T>(service);
        }
        
        private bool UnregisterGameService<T>(object service) where T : class, IService
        {
            // Only the exact registered instance can unregister; any other object logs a warning
            // and the registration stays.
            if (GetGameService<T>() == service)
            {
                bool result = _services.Remove(typeof(T));
                
                Debug.Log("Service " + typeof(T).Name + " unregistered");
                
                return result;
            }
            
            Debug.LogWarning("Trying to unregister a service " + typeof(T).Name + " which is not registered.");
            return false;
        }
        
        /// <summary>
        /// Gets the service from the application
        /// </summary>
        /// <typeparam name="T">Service interface type</typeparam>
        /// <returns>Registered service object</returns>
        [CanBeNull]
        public static T Service<T>() where T : class, IService
        {
            return _instance.GetGameService<T>();
        }
        
        [CanBeNull]
        protected virtual T GetGameService<T>() where T : class, IService
        {
            // Keyed by the T used at registration, not by the object's runtime type, so a service
            // registered under one interface is not found under another.
            if (_services.TryGetValue(typeof(T), out var service))
            {
                return service as T;
            }
            
            return null;
        }

        /// <summary>
        /// Tries to get a reference to the service from the application if the service exists
        /// </summary>
        /// <param name="service">Where to store the object reference</param>
        /// <typeparam name="T">Service interface type</typeparam>
        /// <returns>True if the service has been found</returns>
        public static bool TryGetService<T>(out T service) where T : class, IService
        {
            return _instance.TryGetGameService<T>(out service);
        }
        
        private bool TryGetGameService<T>(out T service) where T : class, IService
        {
            service = null;
            
            if (_services.TryGetValue(typeof(T), out var storedService))
            {
                if (storedService is T targetService)
                {
                    service = targetService;
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Gets a Promise for the Service T
        /// </summary>
        /// <returns></returns>
        public static Promise<T> WhenService<T>() where T : class, IService
        {
            return _instance.WhenGameService<T>();
        }

        private Promise<T> WhenGameService<T>() where T : class, IService
        {
            // When T is already registered, a new promise is returned already dispatched.
            T service = Service<T>();
            if (service is not null)
            {
                var promise = new Promise<T>();
                promise.Dispatch(service);
                return promise;
            }

            // All waiters for the same T share one pending promise.
            if (!_promises.TryGetValue(typeof(T), out var promiseCaster) || promiseCaster is not PromiseCaster<T> casterT)
            {
                casterT = new PromiseCaster<T>();
                _promises.Add(typeof(T), casterT);
            }

            // This promise is resolved by DispatchPromise when T registers.
            return casterT.TargetPromise;
        }

        /// <summary>
        /// Invokes the callback if the service T is registered
        /// </summary>
        /// <param name="callback">Callback invoked if the service is registered</param>
        /// <typeparam name="T">Service interface type</typeparam>
        /// <returns>True if the service has been found in the application</returns>
        public static bool IfService<T>(Action<T> callback) where T : class, IService
        {
            return _instance.IfGameService(callback);
        }
        
        private bool IfGameService<T>(Action<T> callback) where T : class, IService
        {
            T service = Service<T>();
            if (service is not null)
            {
                // Runs synchronously; if T is absent nothing is queued, unlike WhenService.
                callback.Invoke(service);
                return true;
            }
            
            return false;
        }

        private void DispatchPromise(Type type, object service)
        {
            // The caster is removed after dispatch, so later WhenService calls get the registered
            // service or a new caster.
            if (_promises.TryGetValue(type, out PromiseCaster promise))
            {
                promise.Dispatch(service);
                _promises.Remove(type);
            }
        }
#endregion

        //APromiseCaster to support Promises with covariance and still wait for the desired services.
        private abstract class PromiseCaster
        {
            public abstract bool Dispatch(object service);
        }

        private class PromiseCaster<T> : PromiseCaster where T : class, IService
        {
            /// <summary>
            /// Returns false and leaves the promise pending when the object is not a T.
            /// </summary>
            public override bool Dispatch(object service)
            {
                if (service is T targetService)
                {
                    Dispatch(targetService);
                    return true;
                }

                return false;
            }

            public void Dispatch(T targetService)
            {
                TargetPromise.Dispatch(targetService);
            }

            public Promise<T> TargetPromise { get; } = new Promise<T>();
        }
    }
}
