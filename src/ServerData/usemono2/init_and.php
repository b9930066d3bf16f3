<?xml version="1.0" encoding="UTF-8"?>
<!-- Stand-in for the game server's settings (placeholder data; values equal the built-in defaults). -->
<settings>
  <reviewurl>https://example.invalid/review</reviewurl>
  <game>
    <tool_top>0</tool_top>
    <tool_bottom>0</tool_bottom>
    <tool_bottom_ipad>0</tool_bottom_ipad>
    <hint_mode>0</hint_mode>
  </game>
</settings>
