using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using EvteTro.DISerialization;
using Newtonsoft.Json;

namespace EvteTro.Logging {
	public class RError : IZebraExtendable, INotifyPropertyChanged {
		private bool _userExplored;

		/// <summary>
		///     These properties will be serialized as well
		/// </summary>
		[JsonProperty]
		[System.ComponentModel.Browsable(false)]
		public Exception Exception { get; private set; }

		[JsonProperty]
		public RErrorLevel Level { get; private set; }

		[JsonProperty]
		public string Owner { get; private set; }

		[JsonProperty]
		public string Message { get; private set; }

		[JsonProperty]
		public string Remedy { get; private set; }

		[JsonProperty]
		public virtual bool HasData => false;

		[JsonProperty]
		public bool HasException => Exception != null;

		public RError() : this("RError", RErrorLevel.Info, "null", "null") { }

		[JsonProperty]
		public string Timestamp { get; private set; } = DateTime.Now.ToString("HH:mm:ss.fff");

		/// <summary>
		///     We need to set a flag to not serialize Data if this object is part of a collection or will become part of a
		///     collection.
		///     Otherwise, we can get serialization errors if the RError is a member in another serialzed RError and we try to
		///     serialize errors more than once.
		///     This flag is also used for all RError derived objects, which may have their own serialization data.
		/// </summary>
		protected bool SerializeData = true;

		/// <summary>
		///     Base RError class that can be searialized.
		/// </summary>
		/// <param name="owner">Name of the Owner, e.g. Class name, Module name, Circle</param>
		/// <param name="level">Info, Warning, Error</param>
		/// <param name="message">This message will not be visible by default - but can be revealed with ShowData</param>
		/// <param name="remedy"></param>
		/// <param name="e"></param>
		public RError(string owner, RErrorLevel level, string message, string remedy, Exception e = null) {
			Owner = owner;
			Level = level;
			Message = message;
			Remedy = remedy;
			Exception = e;
		}

		/// <summary>
		///     Serialize ourselves to json - which is a string whose text can be written to a file easily
		/// </summary>
		/// <returns>string representing us serialized to Json</returns>
		public override string ToString() {
			SerializeData = false;
			var result = ZebraSerialization.Instance.ToJson(this);
			SerializeData = true;
			return result;
		}

		/// <summary>
		///     Handler only implemnted in derived classes. To show data if we have any. On ZebraRhino, this adds points and
		///     lines
		///     to the rhino model.
		/// </summary>
		public virtual void ShowData() { }

		/// <summary>
		///     Handler only implemented in derived classes. To hide any displayed data if we have any.
		/// </summary>
		public virtual void HideData() { }

		/// <summary>
		///     We can highlight data - for example adding a color to it.
		/// </summary>
		public virtual void HighlightData() { }

		/// <summary>
		///     For RError objects, the user will be able to set this to highlight them to denote this is important
		/// </summary>
		[JsonProperty]
		public bool UserExplored {
			get => _userExplored;
			set => SetField(ref _userExplored, value);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null) {
			if (EqualityComparer<T>.Default.Equals(field, value)) return false;
			field = value;
			this.OnPropertyChanged(propertyName);
			return true;
		}
	}
}
