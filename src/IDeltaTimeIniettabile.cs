/// <summary>
/// Implementers receive a delta time value pushed to them through IniettaDeltaTime.
/// </summary>
public interface IDeltaTimeIniettabile
{
	void IniettaDeltaTime(float deltaTime);
}
