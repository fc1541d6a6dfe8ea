// Stand-in for the XInputDotNetPure rumble library, not the library: it keeps each pad's last motor
// values so that the start can show them.
namespace XInputDotNetPure
{
	public enum PlayerIndex { One, Two }

	public static class GamePad
	{
		public static float[] leftMotor = new float[2];
		public static float[] rightMotor = new float[2];

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			GamePad.leftMotor[(int)playerIndex] = leftMotor;
			GamePad.rightMotor[(int)playerIndex] = rightMotor;
		}
	}
}
