<div class="welcome">[REPLACE_WELCOMEHTML]</div>
