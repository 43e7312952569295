/*
 * Supplies translated text to XAML properties and keeps it current. Each instance registers with
 * the shared language provider. ProvideValue binds the instance to one element, remembers the
 * target property through reflection and returns the text for the culture in the Language setting.
 * On a language change, InformLanguageChanged writes the new text into that property. Unloaded
 * detaches the instance from the provider, and Loaded reattaches it and refreshes the text.
 */
using System;
using System.Windows.Markup;
using System.Windows;
using System.Reflection;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;

namespace SelectDesktop.Tools
{
    public class Translate : MarkupExtension, ILanguageChangedEventListener
    {
        private string _key;
        private ILanguageProvider _languageTranslator;
        private PropertyInfo _targetProperty;
        private object _targetObject;

		public bool IsUnloaded { get; set; }

        /// <summary>
        /// Registration happens at construction, before any target is known, so every instance,
        /// including those created for extra elements, becomes a listener.
        /// </summary>
        public Translate(string key)
        {
            _key = key;
            _languageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            _languageTranslator.AddListener(this);
        }


        [System.Windows.Markup.ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            IProvideValueTarget target = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
            // An instance already bound to one element hands each further element its own instance.
            if (_targetObject is DependencyObject && target.TargetObject is DependencyObject && target.TargetObject != _targetObject)
            {
                return new Translate(_key).ProvideValue(serviceProvider);
            }
            // From here the instance belongs to this target, and later language changes update
            // only it.
            _targetObject = target.TargetObject;
            if (_targetObject != null && _targetObject is DependencyObject)
            {
                string result = string.Empty;
                try
                {
                    if (_targetObject is FrameworkElement)
                    {
                        (_targetObject as FrameworkElement).Unloaded += frameworkElement_Unloaded;
                        (_targetObject as FrameworkElement).Loaded += frameworkElement_Loaded;
                    }
                    else if(_targetObject is FrameworkContentElement)
                    {
                        (_targetObject as FrameworkContentElement).Unloaded += frameworkContentElement_Unloaded;
                        (_targetObject as FrameworkContentElement).Loaded += frameworkContentElement_Loaded;
                    }
                    else
                    { Console.WriteLine("Translate error: " + _targetObject.ToString()); }
                    // The dependency property's name is used to find the matching CLR property,
                    // which UpdateTranslatedText later sets; a target with no such property leaves
                    // it null.
                    var dp = (DependencyProperty)target.TargetProperty;
                    _targetProperty = _targetObject.GetType().GetProperty(dp.Name);

                    // The text falls back to the key itself when there is no provider or
                    // translation throws, and to Null Key when no key was given.
                    if (_key != null)
                    {
                        if (_languageTranslator != null)
                        {
                            result = LocaliseText(_key);
                        }
                        else
                        {
                            result = _key;
                        }
                    }
                    else
                    {
                        result = "Null Key";
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    if (_key != null)
                    {
                        result = _key;
                    }
                }
                return result;
            }

            // With no DependencyObject target, such as when parsed inside a template, the
            // extension returns itself instead of text.
            return this;
        }

        private void frameworkContentElement_Unloaded(object sender, RoutedEventArgs e)
        {
            (_targetObject as FrameworkContentElement).Unloaded -= frameworkContentElement_Unloaded;
            _languageTranslator.RemoveListener(this);
            IsUnloaded = true;
        }

        private void frameworkElement_Unloaded(object sender, RoutedEventArgs e)
        {
            (_targetObject as FrameworkElement).Unloaded -= frameworkElement_Unloaded;
            _languageTranslator.RemoveListener(this);
            IsUnloaded = true;
        }

        private void frameworkContentElement_Loaded(object sender, RoutedEventArgs e)
        {
            if(IsUnloaded)
            {
                (_targetObject as FrameworkContentElement).Unloaded += frameworkContentElement_Unloaded;
                _languageTranslator.AddListener(this);
                IsUnloaded = false;
                UpdateTranslatedText();
            }
        }

        /// <summary>
        /// Loaded stays subscribed throughout but acts only after an Unloaded: it resubscribes,
        /// re-registers and refreshes the text, since the language may have changed while the
        /// element was unloaded.
        /// </summary>
        private void frameworkElement_Loaded(object sender, RoutedEventArgs e)
        {
            if(IsUnloaded)
            {
                (_targetObject as FrameworkElement).Unloaded += frameworkElement_Unloaded;
                _languageTranslator.AddListener(this);
                IsUnloaded = false;
                UpdateTranslatedText();
            }
        }

        private string LocaliseText(string text)
        {
            return _languageTranslator.GetTranslatedText(GetCulture(), text);
        }

        protected string GetCulture()
        {
            return SelectDesktop.Properties.Settings.Default.Language;
        }

        public void InformLanguageChanged()
        {
            UpdateTranslatedText();
        }

		/// <summary>
		/// Writes translated text into the remembered property; any failure, such as no property
		/// having been found, is swallowed, so a language change never throws from here.
		/// </summary>
		private void UpdateTranslatedText()
		{
			try
			{
			    var result = _key ?? string.Empty;
				if (_languageTranslator != null)
				{
					result = LocaliseText(_key);
				}
				_targetProperty.SetValue(_targetObject, result, null);
			}
			catch (Exception)
			{
			}
		}

        /// <summary>
        /// Only French and German pass through; every other code, for example es, becomes en.
        /// </summary>
        public static string SparePartsLanguage(string lang)
        {
            switch (lang)
            {
                case "fr":
                case "de":
                    return lang;
                default:
                    return "en";
            }
        }

        /// <summary>
        /// Maps the same codes to full locales: fr to fr-FR, de to de-DE and anything else to
        /// en-GB.
        /// </summary>
        public static string SparePartsLocale(string lang)
        {
            switch (lang)
            {
                case "fr":
                    return "fr-FR";
                case "de":
                    return "de-DE";
                default:
                    return "en-GB";
            }
        }
    }
}
