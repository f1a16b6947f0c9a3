/*
 * Loads the library's XAML resource dictionaries from its own assembly through pack URIs and
 * caches each one by its relative path, so every control that merges a dictionary shares one
 * instance. GetTheme builds the theme once by merging further dictionaries into a base one.
 * InitialiseResources and AddResourceDictionaries merge the cached dictionaries into a caller's
 * resources.
 */
using System;
using System.Windows;
using System.Reflection;
using System.Collections.Generic;

namespace Brimeto.AuthAPI.View
{
    /// <summary>
    /// A static class to handle Brimeto Resources, as if it were a Singleton
    /// Here we load and cache the ResourceDictionaries used by this library
    /// </summary>
    public static class NORRALINResources
    {
        
        /// <summary>
        /// Built on the first GetTheme call and reused by every later call.
        /// </summary>
        static ResourceDictionary _theme = null;
        
        static string _assemblyName = null;
        public static string Assembly
        {
            get
            {
                // The name is read once from the assembly that holds this code, which is the
                // assembly the pack URIs below point into.
                if (string.IsNullOrWhiteSpace(_assemblyName)) _assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return _assemblyName;
            }
        }
        
        
        
        public static void InitialiseResources(ResourceDictionary resources)
        {
            // Adds the same shared theme instance on every call, so all controls that merge it see
            // one dictionary.
            resources.MergedDictionaries.Add(GetTheme());
        }
        
        
        
        public static void AddResourceDictionaries(ResourceDictionary resources, string resourceDictionary)
        {
            resources.MergedDictionaries.Add(GetResourceDictionary(resourceDictionary));
        }
        public static void AddResourceDictionaries(ResourceDictionary resources, string[] resourceDictionaries)
        {
            foreach (var str in resourceDictionaries) resources.MergedDictionaries.Add(GetResourceDictionary(str));
        }

        
        
        public static ResourceDictionary GetTheme()
        {
            if (_theme == null)
            {
                _theme = GetResourceDictionary("View/BrimetoTheme.xaml");
                var others = new string[]
                {
                    "View/WPFConverters.xaml", //Must load first
                    "View/BrimetoThemeColours.xaml",
                    "View/BrimetoThemeStyles.xaml",
                };
                // Merged in array order after the base theme has loaded.
                foreach (var dict in others) _theme.MergedDictionaries.Add(GetResourceDictionary(dict));
            }
            return _theme;
        }
         static Dictionary<string, ResourceDictionary> _cache = new Dictionary<string, ResourceDictionary>();
        public static ResourceDictionary GetResourceDictionary(string name)
        {
            if (!_cache.ContainsKey(name)) _cache[name] = new ResourceDictionary()
            {
                Source = new Uri("pack://application:,,,/" + Assembly + ";component/" + name, UriKind.Absolute),
            };
            return _cache[name];
        }
    }
}
