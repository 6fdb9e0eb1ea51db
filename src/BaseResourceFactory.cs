using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex
{
    /// <summary>
    /// Loads resources of one type from Path in Resources, once each: a name already loaded is
    /// handed out again.
    /// </summary>
    public abstract class BaseResourceFactory<TResource, TFactory>
        where TResource : Object
        where TFactory : BaseResourceFactory<TResource, TFactory>
    {
        private readonly Dictionary<string, TResource> loadedResources = new Dictionary<string, TResource>();

        public string Path { get; protected set; }

        public TResource GetSingleResource(string name)
        {
            if (!loadedResources.TryGetValue(name, out TResource resource) || resource == null)
            {
                resource = Resources.Load<TResource>(Path + name);
                loadedResources[name] = resource;
            }
            return resource;
        }
    }
}
