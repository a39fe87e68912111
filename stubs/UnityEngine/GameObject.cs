// Stand-in for the Unity engine, not Unity's code: a scene object that holds behaviours and can be
// shown or hidden. Creating one adds it to the loaded scene.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;

        /// <summary>
        /// Stands for transform.parent: the object this one sits under, or null.
        /// </summary>
        public GameObject parent;

        internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject(string name)
        {
            this.name = name;
            SceneManager.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (parent == null || parent.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public MonoBehaviour AddComponent(Type componentType)
        {
            MonoBehaviour component = (MonoBehaviour)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }
}
