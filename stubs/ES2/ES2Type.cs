// Stand-in for Easy Save 2's ES2Type and ES2TypeManager (not Easy Save's code): the handler base the game's
// ES2UserType_* classes derive from, and the Type-keyed handler table ES2Init fills.
using System;
using System.Collections.Generic;

public abstract class ES2Type
{
	public Type type;

	protected ES2Type(Type type)
	{
		this.type = type;
	}

	public abstract void Write(object data, ES2Writer writer);

	public abstract object Read(ES2Reader reader);

	// Handlers of value types cannot fill an object in place: they read the value and drop it.
	public virtual void Read(ES2Reader reader, object c)
	{
		Read(reader);
	}
}

public static class ES2TypeManager
{
	public static Dictionary<Type, ES2Type> types;

	// Enums have one handler, registered under System.Enum.
	internal static ES2Type GetES2Type(Type t)
	{
		ES2.Init();
		ES2Type handler;
		if (types.TryGetValue(t, out handler) || (t.IsEnum && types.TryGetValue(typeof(Enum), out handler)))
			return handler;
		throw new NotSupportedException("ES2: no ES2Type is registered for " + t.FullName + " in ES2TypeManager.types");
	}
}

// PopOption, PopSave and PopRebirthResult import the namespace ES2Types but use nothing of it; this internal
// marker keeps the namespace in being without adding anything the game could call.
namespace ES2Types
{
	static class NamespaceMarker
	{
	}
}
