static class GameScene { internal static void Build() { } }
