/// <summary>
/// How visible a projectile's tracer is.
/// </summary>
public enum TracerType
{
	none, bright_tracer, subdued_tracer, dim_tracer
}
